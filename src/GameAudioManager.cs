/*
 * Plays the game's named clips through AudioManager and gates every sound effect on the saved
 * sound setting. It keeps two volume levels: one for the background music source, matched by the
 * name stored in bgmName, and one for all other sources. Both volumes start at 0, so effects are
 * silent until SetVol is called. Volume changes are applied by scanning every AudioSource in the
 * scene.
 */
using PririTo;
using System;
using UnityEngine;

public class GameAudioManager : AudioManager
{
    /// <summary>
    /// Volume for the source whose name matches bgmName.
    /// </summary>
    float bgmVol = 0;
    /// <summary>
    /// Volume passed to every effect; SetVol also applies it to all non-music sources.
    /// </summary>
    float soundVol = 0;

    string[] shootSounds = new string[]
    {
        "canon_shot_4_1",
        "canon_shot_4_2",
        "canon_shot_4_3",
    };

    string[] enemyBeHitSounds = new string[]
    {
        "ball_blast_2_1",
    };

    string enemyDead = "enemyDead";
    string coin = "coin_1";
    string coins = "off_coin";
    string win = "clear";
    string lose = "death";
    string bgm = "bgm_01-1";
    string chest = "get_daoju_01";
    string click = "menu_click_08";
    string showPanel = "title_rogo";
    string showWarnningBoss = "boss";
    string triggerSkill = "bugL";
    string chestBombExplode = "etfx_shoot_lightning2";
    string chestExplode = "pBoom";
    /// <summary>
    /// Uses the same clip name as chestBombExplode, but it is played through PlayMusic so it can be
    /// stopped by name.
    /// </summary>
    string energyBall = "etfx_shoot_lightning2";

    /// <summary>
    /// Stays empty until PlayBGM runs, so a SetVol call before then treats every named source as an
    /// effect.
    /// </summary>
    string bgmName = "";
    public GameAudioManager(IAssetManager _assetMgr, ISaveManager _saveMgr) : base(_assetMgr, _saveMgr)
    {
    }

    public void PlayShowWarnningBoss()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(showWarnningBoss, soundVol, true);
        }
    }

    public void PlayChestBombExplode()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(chestBombExplode, soundVol, true);
        }
    }

    public void PlayEnergyBall()
    {
        if (SaveStatic.GetSound())
        {
            // Uses PlayMusic rather than PlaySound, so the clip keeps playing until
            // StopPlayEnergyBall is called.
            PlayMusic(energyBall, soundVol);
        }
    }

    /// <summary>
    /// Stops the energy ball whatever the sound setting, so a loop started before sound was
    /// switched off does not keep playing.
    /// </summary>
    public void StopPlayEnergyBall()
    {
        StopMusic(energyBall);
    }

    public void PlayChestExplode()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(chestExplode, soundVol, true);
        }
    }

    public void PlayTriggerSkill()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(triggerSkill, soundVol, true);
        }
    }

    public void PlayShoot()
    {
        if (SaveStatic.GetSound())
        {
            // Picks one of the three shot clips at random; integer Random.Range excludes the upper
            // bound, so every index is valid.
            PlaySound(shootSounds[UnityEngine.Random.Range(0, shootSounds.Length)], soundVol, true);
        }

    }

    public void PlayEnemyDead()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(enemyDead, soundVol, true);
        }
    }

    public void PlayEnemyBeHit()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(enemyBeHitSounds[UnityEngine.Random.Range(0, enemyBeHitSounds.Length)], soundVol, true);
        }
    }

    public void PlayGetCoin()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(coin, soundVol, true);
        }
    }

    public void PlayGetCoins()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(coins, soundVol, true);
        }
    }

    public void PlayWin()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(win, soundVol, true);
        }
    }

    public void PlayLose()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(lose, soundVol, true);
        }
    }

    public void PlayShowPanel()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(showPanel, soundVol, true);
        }
    }

    public void PlayBGM()
    {
        bgmName = bgm;
        // Music starts at the last stored music volume, and SetBGMVol then forces it to 1 or 0
        // from the saved music switch.
        PlayMusic(bgm, bgmVol);
        SetBGMVol(SaveStatic.GetBGM() ? 1 : 0);
    }

    public void PlayChest()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(chest, soundVol, true);
        }
    }

    public void PlayClick()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(click, soundVol, true);
        }
    }

    public void SetBGMVol(float v)
    {
        bgmVol = v;
        AudioSource[] sources = GameObject.FindObjectsOfType<AudioSource>();
        for (int i = 0; i < sources.Length; i++)
        {
            // Sources are matched by GameObject name, so this relies on the music source's object
            // carrying the clip name.
            if (sources[i].name.Equals(bgmName))
            {
                bgmVol = v;
                sources[i].volume = bgmVol;
            }
        }
    }

    public override void SetVol(float v)
    {
        soundVol = v;
        AudioSource[] sources = GameObject.FindObjectsOfType<AudioSource>();
        for (int i = 0; i < sources.Length; i++)
        {
            if (!sources[i].name.Equals(bgmName))
            {
                // For example, SetVol(0.5) after PlayBGM sets every source except the music one to
                // 0.5, including the energy ball loop.
                sources[i].volume = v;
            }
        }
    }
}

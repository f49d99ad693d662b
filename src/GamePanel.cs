/*
 * Hosts the play field: layers for objects, bullets and effects, a random background, and the
 * start panel that begins a normal or an endless chapter. Init stores itself in a static so that
 * static helpers can reach the layers. It also listens for OnChapterEnd and, after 0.1 s, measures
 * the screen bounds from the RightTop anchor. When a chapter ends, the active chapter component is
 * disposed and destroyed, and 0.5 s later the factory, start panel and background are set up
 * again. Until Init runs, the static layer getters throw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PririTo;

public class GamePanel : PririTo.UIObject {
	
	public GamePanelCom m_panel;
	private SlideToStartPanel tapToStartPanel;
	private ChapterFactory chapterFactory;
	public ChapterCom chapterCom;
	public EndlessChapterCom endlessChapterCom;
	public RewardADCounter adCounter;
	
	private static GamePanel inst;
	/// <summary>
	/// Half-width and half-height of the visible area in object-layer coordinates, measured once;
	/// the area is taken as centred on the layer's origin.
	/// </summary>
	public static float rTX;
	public static float rTY;
	private const string BACKGROUND1_PATH="Background/bg01";
	private const string BACKGROUND2_PATH="Background/bg02";
	private const string BACKGROUND3_PATH="Background/bg03";
	/// <summary>
	/// Within this class, the name means the nested enum below, which hides any outer eChapterType.
	/// </summary>
	private eChapterType chapterType;//记录当前查游戏数据类型
	private enum eChapterType {
		None=0,
		Normal=1,
		Endless=2,
	}
	public override void Init() {
		inst=this;
		base.Init();
		m_panel=m_go.GetComponent<GamePanelCom>();
		InitEvents();
		InitPanel();
		InitBackground();
		SupportBehavior.inst.AddCbAfter(0.1f,InitScreenData);		
	}
	public override int GetCurrentSortLayer() {
		return 0;
	}
	/// <summary>
	/// 中间的游戏层
	/// </summary>
	/// <returns></returns>
	public Transform GetObjectLayer() { return m_panel.objectLyr; }
	/// <summary>
	/// 特效层
	/// </summary>
	/// <returns></returns>
	public Transform GetEffectLayer() { return m_panel.effectLyr; }
	/// <summary>
	/// 子弹层
	/// </summary>
	/// <returns></returns>
	public Transform GetBulletLayer() { return m_panel.bulletLyr; }
	private void InitEvents() {
		EvtDispatcher.AddListener(Events.OnChapterEnd,CloseChapter);
	}
	private void InitChapter() {
		chapterFactory=new ChapterFactory();
	}
	private void OnClickStart() {
		chapterFactory=new ChapterFactory();
		chapterCom=chapterFactory.GetChapterById(SaveStatic.GetCurrentChapterId(),m_panel);
		Mgr.uiMgr.Close<SlideToStartPanel>(false);
		chapterCom.WaitGame();
		chapterType=eChapterType.Normal;
	}
	private void OnClickEndlessStart() {
		chapterFactory=new ChapterFactory();
		endlessChapterCom=chapterFactory.GetEndlessChapterById(Const.ENDLESS_CHAPTER_ID,m_panel);
		Mgr.uiMgr.Close<SlideToStartPanel>(false);
		endlessChapterCom.WaitGame();
		chapterType=eChapterType.Endless;
	}
	private void InitPanel() {
		tapToStartPanel=Mgr.uiMgr.Add<SlideToStartPanel>();
		tapToStartPanel.onClickStartCallback=OnClickStart;
		tapToStartPanel.onClickEndlessStartCallback=OnClickEndlessStart;
	}
	/// <summary>
	/// 初始话背景
	/// </summary>
	private void InitBackground() {
		// The int overload excludes the upper bound, so rand is 1, 2 or 3, one value per
		// background.
		int rand=UnityEngine.Random.Range(1,4);
		Sprite sp=null;
		switch (rand) {
		case 1:
			sp=Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture,BACKGROUND1_PATH);
			break;
		case 2:
			sp=Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture,BACKGROUND2_PATH);
			break;
		case 3:
			sp=Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture,BACKGROUND3_PATH);
			break;
		}
		m_panel.bg.overrideSprite=sp;
	}
	public void CloseChapter(object[] args) {
		// Only one branch runs; a normal chapter is checked before an endless one.
		if (this.chapterCom!=null) {
			chapterCom.Dispose();
			UnityEngine.Object.Destroy(chapterCom);
		} else if (endlessChapterCom!=null) {
			endlessChapterCom.Dispose();
			UnityEngine.Object.Destroy(endlessChapterCom);
		}
		SupportBehavior.inst.AddCbAfter(0.5f,()=>{
			InitChapter();
			InitPanel();
			InitBackground();
		});
	}
	public override void Close() {
		SupportBehavior.inst.RemoveCb(InitScreenData);
		EvtDispatcher.RemoveListener(Events.OnChapterEnd,CloseChapter);
		base.Close();
	}
	#region StaticMethod
	public static Transform GetObjectLayerTransform() {
		if (inst!=null) {
			return inst.GetObjectLayer();
		} else {
			throw new System.Exception("No GamePanel!");
						
		}
	}
	public static Transform GetEffectLayerTransform() {
		if (inst!=null) {
			return inst.GetEffectLayer();
		} else {
			throw new System.Exception("No GamePanel!");
						
		}
	}
	public static Transform GetBulletLayerTransform() {
		if (inst!=null) {
			return inst.GetBulletLayer();
		} else {
			throw new System.Exception("No GamePanel!");
						
		}
	}

	private void InitScreenData() {
		// The statics persist across panels, so later instances keep the first measurement.
		if (rTX==0 || rTY==0 ) {
			Vector3 v3=m_panel.objectLyr.InverseTransformPoint(m_panel.rTAnchor.gameObject.transform.position);
			rTX=v3.x;
			rTY=v3.y;
		}
	}

	public static bool IsOutOfScreen(Vector3 localPos) {
		// Before InitScreenData runs, both bounds are 0, so any point off the origin counts as
		// out.
		return localPos.x>rTX || localPos.x<-rTX || localPos.y>rTY || localPos.y<-rTY;
	}
	public static Vector3 GetEnemyRandomBirthPos() {
		// Spawn points sit 50 units beyond the edge. With rTX at 360, a left-edge spawn has x =
		// -410 and a y anywhere within ±(rTY+50).
		float _rTX=rTX + 50;
		float _rTY=rTY + 50;
		float rand=UnityEngine.Random.Range(0, 1f);
		Vector3 v3=Vector3.zero;
		// Each quarter of rand picks one edge: left, right, top, then bottom.
		if (rand<0.25f) {
			v3=new Vector3(-_rTX,UnityEngine.Random.Range(-_rTY,_rTY));
		} else if (rand<0.5f) {
			v3=new Vector3(_rTX,UnityEngine.Random.Range(-_rTY,_rTY));
		} else if (rand<0.75f) {
			v3=new Vector3(UnityEngine.Random.Range(-_rTX,_rTX),_rTY);
		} else { 
			v3=new Vector3(UnityEngine.Random.Range(-_rTX,_rTX),-_rTY);
		} 
		return v3;
	}
	#endregion StaticMethod
}

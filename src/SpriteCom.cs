/*
 * Of the objects IterateGameObject visits, every one except this object is activated only when its
 * name matches color c.
 */
using UnityEngine;

public class SpriteCom : MonoBehaviour {

    public void SetColor(eColor c)
    {
        gameObject.IterateGameObject(t => {
            if(t != this.gameObject)
                t.SetActive(t.name.Equals(c.ToString()));
        });
    }

}

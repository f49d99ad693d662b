using UnityEngine;

//飞机动画基类
public class PlaneAnimCom:MonoBehaviour
{
    //初始化
    private void Awake()
    {
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //释放
    public void Dispose()
    {
    }
}

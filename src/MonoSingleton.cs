using UnityEngine;

/// <summary>
/// 模板代码
/// 要是用单利的类只需要继承该类。
/// 并且实现自己的OnInit方法即可。
/// 因为实际上单利类也是MonoBehavior，需要初始化的代码只能放在在Init方法中
/// </summary>
/// <typeparam name="T"></typeparam>
public class MonoSingleton < T > : MonoBehaviour where T : MonoSingleton<T>
{
	//私有属性
	private static T m_inst = default(T);
    /// <summary>
    /// The lock only guards against threads; Unity objects must still be created on the main
    /// thread.
    /// </summary>
    private static object m_lock = new object();

    /// <summary>
    /// 单例对象
    /// </summary>
    public static T inst
	{
		get
		{ 
			//如果单例没有初始化
			if(m_inst == null)
			{
				//加锁防止异步访问
				lock(m_lock)
				{

					//如果游戏对象不存在示例化一个
					if(m_inst == null)
					{
                        //初始化一个游戏对象
                        GameObject go = GameObject.Find(typeof(T).ToString());
                        // Reuses a scene object named after the type before creating a new one.
                        if (go == null)
                            go = new GameObject(typeof(T).ToString());
						//设置单例对象不随场景远离销毁
						DontDestroyOnLoad(go);
						//从游戏对象依赖添加该T类型的MonoBehavior
						//获取该属性即完成了初始化
						m_inst = go.GetMissingComponent<T>();
                        // OnInit runs once, on first access, after the component is added.
                        m_inst.OnInit();
                    }
				}
			}
			//返回保存好的单例属性
			return m_inst;
		}
	}

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void OnInit()
    {

    }
}

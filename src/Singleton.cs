using UnityEngine;
/// <summary>
/// The singleton base class. Please note that this class inherites from
/// Mono.Behaviour, so no constraints will be fast-forwarded for child classes.
/// Unexpected constructor calls may occur.
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> : MonoBehaviour where T : class, new()
{
    /// <summary>
    /// This is a static reference to the object for accessing it by other classes, just use
    /// the parent class name and the Instance field.
    /// </summary>
    private static T instance;
    public static T Instance   // 对外提供公共接口以访问单例类型内容
    {
        get { return instance; }  // get方式让外部返回instance的值
        // The setter is public, so any code can replace the instance.
        set { instance = value; }  // set方式让外部更改instance的值
    }
}

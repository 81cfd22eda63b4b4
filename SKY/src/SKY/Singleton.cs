/*
 * Gives one shared T for each type argument, made with new T() the first time Instance is read.
 */
namespace SKY
{
    // 单件: 第一次用时创建
    public class Singleton<T> where T : class, new()
    {
        static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null) _instance = new T();
                return _instance;
            }
        }
    }
}

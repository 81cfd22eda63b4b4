/*
 * Free pushes onto a stack, so Create hands back the most recently freed item before it makes a
 * new T.
 */
using System.Collections.Generic;

namespace SKY
{
    // 对象池: Free 的对象原样放回, Create 先取池里的
    public class ListFree<T> where T : new()
    {
        Stack<T> _free = new Stack<T>();

        public T Create()
        {
            return _free.Count > 0 ? _free.Pop() : new T();
        }

        public void Free(T item)
        {
            _free.Push(item);
        }
    }
}

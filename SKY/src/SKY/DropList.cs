/*
 * Picks strings from a comma-separated list: plain text picks at random with repeats, while
 * shuffle(...) text draws without repeats from a bag that refills once it is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 掉落列表: a,b,c 每次随机取一个; shuffle(a,b,c) 洗牌, 取完前不重复, 取完后重新装满
    /// </summary>
    public class DropList
    {
        List<string> _items;
        List<string> _bag;   // 洗牌时剩余的, 不洗牌为null

        // flag, flag2: 调用处固定为0, true
        public static DropList Parse(string text, int flag = 0, bool flag2 = false)
        {
            DropList ret = new DropList();
            text = text == null ? "" : text.Trim();
            if (text.StartsWith("shuffle(") && text.EndsWith(")")) {
                // The inner text is cut out past the 8 characters of "shuffle(" and before the
                // closing bracket: "shuffle(a,b)" has length 12, so Substring(8, 3) is "a,b".
                ret._items = ParseParam.Split(text.Substring(8, text.Length - 9), ',');
                ret._bag = new List<string>();
            } else {
                ret._items = ParseParam.Split(text, ',');
            }
            return ret;
        }

        public static string CalcOne(string text)
        {
            // Parses anew on each call, so shuffle text keeps no bag between calls and acts like a
            // plain random pick.
            return Parse(text).CalcOne();
        }

        // 空列表为""
        public string CalcOne()
        {
            if (_items.Count == 0) return "";
            if (_bag == null) return _items[Maths.Rand(0, _items.Count)];
            if (_bag.Count == 0) _bag.AddRange(_items);
            int i = Maths.Rand(0, _bag.Count);
            string ret = _bag[i];
            _bag.RemoveAt(i);
            return ret;
        }

        // 重新装满洗牌
        public void Reset(object param)
        {
            if (_bag != null) {
                _bag.Clear();
                _bag.AddRange(_items);
            }
        }
    }
}

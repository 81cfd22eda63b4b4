/*
 * The manager for running TokenTime commands; RPGApp drives one of these each frame. Add keeps
 * only TokenTime tokens, once each. OnUpdate drops a token as soon as its update reports it has
 * stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 运行中的持续指令
    /// </summary>
    public class TokenIntance : SKY.ITokenManage
    {
        List<TokenTime> _tokens = new List<TokenTime>();

        public bool isEmpty { get { return _tokens.Count == 0; } }

        public void Add(TokenBase token)
        {
            TokenTime t = token as TokenTime;
            // 同一指令再次执行时只保留一份
            if (t != null && !_tokens.Contains(t)) _tokens.Add(t);
        }

        // is_clear: 是否调用各指令的Clear
        public void Clear(bool is_clear)
        {
            List<TokenTime> tokens = _tokens;
            _tokens = new List<TokenTime>();
            // Stop runs after the swap, so tokens added during Stop go into the new list.
            if (is_clear) tokens.ForEach(t => t.Stop());
        }

        public void OnUpdate()
        {
            List<TokenTime> tokens = _tokens;
            // 更新中加入的指令下一帧开始更新, 更新中被Clear则停止
            int len = tokens.Count;
            // Example: with 3 tokens where the second stops, it is removed, len becomes 2, i stays
            // 1 and the third is updated next.
            for (int i = 0; i < len && tokens == _tokens; ) {
                if (tokens[i].OnUpdate()) i++;
                else { tokens.RemoveAt(i); len--; }
            }
        }
    }
}

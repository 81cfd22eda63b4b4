/*
 * Keeps one registry of token prototypes keyed by name and builds new token instances from text.
 * Regedit stores a prototype under a category. Parse splits text on ';'. Several parts are parsed
 * one by one and wrapped in a TokenList. A single part is looked up by the name before '(' and a
 * fresh instance parses the arguments. helpText lists the registry grouped by category.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SKY;

/// <summary>
/// 指令注册与解析: 名称(参数,参数,名=值), 多个指令用;分隔
/// </summary>
public class TokenGame
{
    static TokenGame _inst = new TokenGame();
    public static TokenGame I() { return _inst; }

    // 名称 -> 注册的指令与类别
    Dictionary<string, (TokenBase token, string type)> _tokens = new Dictionary<string, (TokenBase, string)>();

    // 同名只注册一次
    public bool Regedit(TokenBase token, string type)
    {
        // The key is the token's GetDetail(true) name, which is the same string Parse matches
        // before the '('.
        string name = token.GetDetail(true);
        if (_tokens.ContainsKey(name)) return false;
        _tokens.Add(name, (token, type));
        return true;
    }

    // 新建注册类型的指令并解析参数, 未注册或解析失败为null
    public TokenBase Parse(string text)
    {
        List<string> list = ParseParam.Split(text, ';');
        if (list.Count != 1) {
            List<TokenBase> tokens = new List<TokenBase>();
            foreach (string s in list) {
                TokenBase t = Parse(s);
                if (t != null) tokens.Add(t);
            }
            return tokens.Count > 0 ? new TokenList(tokens) : null;
        }
        string str = list[0];
        int start = str.IndexOf('(');
        string name = start < 0 ? str : str.Substring(0, start).Trim();
        (TokenBase token, string type) node;
        if (!_tokens.TryGetValue(name, out node)) return null;
        // Each parse makes a new instance of the prototype's runtime type, so parsed arguments
        // never land on the shared prototype. That type needs a public parameterless constructor.
        TokenBase token = (TokenBase)Activator.CreateInstance(node.token.GetType());
        int end = str.LastIndexOf(')');
        // Arguments are the text between the first '(' and the last ')'. For example, "开火(b1,3)"
        // gives "b1,3". Text with no '(', or with its ')' before the '(', gives an empty string.
        string param = start < 0 || end < start ? "" : str.Substring(start + 1, end - start - 1);
        return token.Parse(new ParseParam(param)) ? token : null;
    }

    // 按类别列出: 名称 参数说明
    public string helpText()
    {
        StringBuilder sb = new StringBuilder();
        List<string> types = new List<string>();
        foreach (var it in _tokens.Values) if (!types.Contains(it.type)) types.Add(it.type);
        foreach (string type in types) {
            sb.Append('[').Append(type).Append("]\n");
            foreach (var it in _tokens) {
                if (it.Value.type == type) sb.Append('\t').Append(it.Key).Append(' ').Append(it.Value.token.GetDetail(false)).Append('\n');
            }
        }
        return sb.ToString();
    }

    // 一个字段里的多个指令, 依次执行
    class TokenList : TokenBase
    {
        List<TokenBase> _list;
        public TokenList(List<TokenBase> list) { _list = list; }

        // 返回运行中的指令, 没有时返回最后成功的
        public override TokenBase Exec(object sender, object e = null, ITokenManage manage = null)
        {
            TokenBase ret = null;
            foreach (TokenBase t in _list) {
                TokenBase r = t.Exec(sender, e, manage);
                // A later result replaces the kept one only when the kept one is no longer
                // running. For example, results A (running) then B keep A; results A (done) then B
                // keep B.
                if (r != null && (ret == null || !ret.isRun)) ret = r;
            }
            return ret;
        }
    }
}

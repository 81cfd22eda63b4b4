using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 脚本AI: 脚本的指令(;分隔)依次执行, 最后一个之后从头再来.
/// 行为指令换成对象的行为直到它结束, 其他指令立刻执行
/// </summary>
public class AiScript : AiBase
{
    List<string> _steps;
    int _index = -1;
    TokenScript _script = new TokenScript();

    public AiScript(string text)
    {
        _steps = ParseParam.Split(text, ';');
        // the running body of the script belongs to it
        _script.script = new TokenScript();
        _script.script.owner = _script;
    }

    public TokenScript script { get { return _script; } }

    public override void Start()
    {
        TokenAi ai = owner as TokenAi;
        if (ai != null) ai.aiScript = _script;
        Next();
    }

    // 脚本结束 cleared the object's script: no step starts any more
    bool isOver { get { return owner is TokenAi && ((TokenAi)owner).aiScript == null; } }

    public override void OnComplete(ActionBase action)
    {
        Next();
    }

    void Next()
    {
        // each step is parsed anew, so every run has its own action
        for (int i = 0; i < _steps.Count && !isOver; i++)
        {
            _index = (_index + 1) % _steps.Count;
            TokenBase token = TokenGame.I().Parse(_steps[_index]);
            ActionBase action = token as ActionBase;
            if (action != null)
            {
                owner.SwitchAction(action);
                return;
            }
            if (token != null) token.Exec(owner, new AttrParam(owner, null, 0));
        }
        owner.SwitchAction(null);
    }
}

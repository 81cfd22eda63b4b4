/*
 * Declares a sink that takes TokenBase tokens through Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public interface ITokenManage
    {
        void Add(TokenBase token);
    }
}

/*
 * Holds two links to other TokenScript objects, script and owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class TokenScript
    {
        public TokenScript script;
        public TokenScript owner;
    }
}

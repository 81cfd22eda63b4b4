using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class EffectTool
    {
        /// <summary>
        /// Plays effect id at pos on the game's time, under parent when given (it then moves with
        /// it). Null when there is no such row.
        /// </summary>
        public static Effect PlayOnce(string id, Vector3 pos, bool isLoop = false, Transform parent = null)
        {
            Effect effect = Effect.Load(id, GameTask.runTime);
            if (effect == null) return null;
            effect.trans.position = pos;
            if (parent != null) effect.trans.parent = parent;
            effect.isLoop = isLoop;
            effect.Ready();
            return effect;
        }

        public static Effect PlayOnce(string id, Vector3 pos, Action<Effect> funFinished)
        {
            Effect effect = PlayOnce(id, pos);
            if (effect != null) effect.funFinished = funFinished;
            return effect;
        }
    }
}

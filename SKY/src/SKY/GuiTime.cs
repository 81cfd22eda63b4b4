/*
 * A component that draws nothing. Its Render only adds frame time and raises TimeEvent each time
 * the total reaches integral seconds.
 */
using UnityEngine;

namespace SKY
{
	public class GuiTime : GuiComponent
	{
		public delegate void TimeEventHandler(GuiTime sender);
		public event TimeEventHandler TimeEvent;

		public GuiTime()
		{
		}

		protected float _integral = 1.0f;

		public float integral
		{
			get{return _integral;}
			set
			{
				// Changing the interval restarts the count.
				_integral = value;
				_time = 0;
			}
		}

		public bool isShow
		{
			get{return _is_show;}
			set
			{
				_is_show = value;
				_time = 0;
			}
		}

		private float _time;
		public override void Render()
		{
			_time += Time.deltaTime;
			if (_time >= _integral)
			{
				// The total resets to zero instead of having the interval subtracted. With a 1 s
				// interval, a total of 1.03 s drops the extra 0.03 s.
				_time = 0;
				if (TimeEvent != null)
				{
					TimeEvent(this);
				}
			}
		}

	}
}

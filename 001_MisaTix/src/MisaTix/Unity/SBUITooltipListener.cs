/*
 * Forwards either NGUI hover events or tooltip events, whichever showOn selects, to an
 * SBUIToolTip. The tooltip is found among the children when none is assigned.
 */
using UnityEngine;

namespace MisaTix.Unity
{
	public class SBUITooltipListener
		: MonoBehaviour
	{
		public enum ShowEvent { OnHover, OnTooltip }

		public SBUIToolTip toolTip;
		public ShowEvent showOn = ShowEvent.OnHover;

		private void Awake()
		{
			if(!toolTip)
			{
				toolTip = GetComponentInChildren<SBUIToolTip>();
			}
		}

		private void OnHover(bool isOver)
		{
			// Both handlers receive every event, and each one acts only for its own mode.
			if(showOn == ShowEvent.OnHover && toolTip)
			{
				toolTip.OnTooltip(isOver);
			}
		}

		private void OnTooltip(bool show)
		{
			if(showOn == ShowEvent.OnTooltip && toolTip)
			{
				toolTip.OnTooltip(show);
			}
		}
	}

}

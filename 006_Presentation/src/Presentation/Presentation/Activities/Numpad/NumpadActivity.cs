using Presentation.Activities.Base;

namespace Presentation.Activities.Numpad
{
	public class NumpadActivity : PosActivity
	{
		public enum NumpadMode
		{
			Percentage, Money
		}
	}
}

using Presentation.Activities.Base;

namespace Presentation.Activities.PluMenu
{
	public class PluMenuFragment : PosFragment
	{
		public static PluMenuFragment NewInstance()
		{
			return new PluMenuFragment();
		}
	}
}

using Presentation.Activities.Base;

namespace Presentation.Activities.RetailPos
{
	public class RetailPosFragment : PosFragment
	{
		public static RetailPosFragment NewInstance()
		{
			return new RetailPosFragment();
		}
	}
}

using Presentation.Activities.Base;

namespace Presentation.Activities.RetailItemDetail
{
	public class RetailItemFragment : PosFragment
	{
		public static RetailItemFragment NewInstance()
		{
			return new RetailItemFragment();
		}
	}
}

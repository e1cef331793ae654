using Presentation.Activities.Base;

namespace Presentation.Activities.RetailItemSearch
{
	public class RetailItemSearchFragment : PosFragment
	{
		public enum RetailItemSearchMode
		{
			ItemSearch, ItemLookup
		}

		public static RetailItemSearchFragment NewInstance(RetailItemSearchMode mode)
		{
			return new RetailItemSearchFragment();
		}
	}
}

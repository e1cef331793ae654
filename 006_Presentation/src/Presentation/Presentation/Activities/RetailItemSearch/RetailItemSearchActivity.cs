using Presentation.Activities.Base;

namespace Presentation.Activities.RetailItemSearch
{
	public class RetailItemSearchActivity : PosActivity
	{
	}
}

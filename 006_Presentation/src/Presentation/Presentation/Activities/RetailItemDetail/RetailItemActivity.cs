using Presentation.Activities.Base;

namespace Presentation.Activities.RetailItemDetail
{
	public class RetailItemActivity : PosActivity
	{
	}
}

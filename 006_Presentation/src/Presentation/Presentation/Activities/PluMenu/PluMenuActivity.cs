using Presentation.Activities.Base;

namespace Presentation.Activities.PluMenu
{
	public class PluMenuActivity : PosActivity
	{
	}
}

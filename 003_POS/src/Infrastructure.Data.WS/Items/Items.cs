// The namespace of the web-service item classes, which MenuFactory imports; the item repository and its factory of this
// build live in Infrastructure.Data.WS.Items, so the namespace holds no type.
namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Items
{
}

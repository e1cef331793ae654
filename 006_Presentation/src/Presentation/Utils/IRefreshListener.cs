/*
 * Contract for showing or hiding a refresh indicator through ShowIndicator.
 */
namespace Presentation.Utils
{
    public interface IRefreshListener
    {
        void ShowIndicator(bool show);
    }
}

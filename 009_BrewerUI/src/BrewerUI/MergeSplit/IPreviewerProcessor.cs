/*
 * Asynchronous processing step that takes a CancellationTokenSource and returns a bool result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BrewerUI.MergeSplit
{
    public interface IPreviewerProcessor
    {
        Task<bool> Process(CancellationTokenSource CancelToken);
    }
}

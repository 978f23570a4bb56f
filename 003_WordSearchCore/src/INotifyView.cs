/*
 * Contract for a view that shows a message and can be awaited.
 */
using System.Threading.Tasks;

namespace WordSearch.Core
{
    public interface INotifyView   
    {
        Task Notify(string message);
    }
}

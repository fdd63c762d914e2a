/*
 * An event-based interface whose SelectAll handler receives the raising controller as sender.
 */
using System.Windows;

namespace Basket2.View
{
    public delegate void SelectAllEventHandler(ITextBoxController sender);

    public interface ITextBoxController
    {
        event SelectAllEventHandler SelectAll;
    }
}

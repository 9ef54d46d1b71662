/*
 * Shows the wait cursor across the app for a using block, then restores whatever override,
 * possibly none, was set before.
 */
using System;
using System.Windows.Input;

namespace FillBlank.ViewModel
{
  public class WpfWaitCursor : IDisposable
  {
    private Cursor m_oldCursor;

    public WpfWaitCursor()
    {
      m_oldCursor = Mouse.OverrideCursor;
      Mouse.OverrideCursor = Cursors.Wait;
    }

    public void Dispose()
    {
      Mouse.OverrideCursor = m_oldCursor;
    }
  }
}

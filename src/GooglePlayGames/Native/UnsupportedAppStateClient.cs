/*
 * An AppStateClient whose load and update calls both throw NotImplementedException with the
 * message given at construction, so callers get that message instead of app state.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.Native
{
  internal class UnsupportedAppStateClient : AppStateClient
  {
    private readonly string mMessage;

    internal UnsupportedAppStateClient(string message)
    {
      mMessage = Misc.CheckNotNull(message);
    }

    public void LoadState(int slot, OnStateLoadedListener listener)
    {
      // The listener is never called; callers must catch the exception.
      throw new System.NotImplementedException(mMessage);
    }

    public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
    {
      throw new System.NotImplementedException(mMessage);
    }
  }
}

using System.Threading;

namespace BraleZa
{
    /// <summary>
    /// The pending request of DlgModelView (no part held it for BraleZa.RequestId): the window makes
    /// it, ShowDlgApp's Idling handler takes it; a later Make before it is taken replaces the earlier one.
    /// </summary>
    public class Request
    {
        private int m_request = (int)RequestId.None;

        public RequestId Take()
        {
            return (RequestId)Interlocked.Exchange(ref m_request, (int)RequestId.None);
        }

        public void Make(RequestId request)
        {
            Interlocked.Exchange(ref m_request, (int)request);
        }
    }
}

using System;
using Welvivio.UsrBase;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>049_WelvivioUsrBase: the user login and usable check, whose user server is not here, refuse.</summary>
    public class WelvivioUsrBaseTests
    {
        [Fact]
        public void LoginAndUsableCheckRefuse()
        {
            Assert.Equal(0, UserClient.UserLogin(IntPtr.Zero));
            Assert.Equal(0, UserClient.CheckUsable(IntPtr.Zero, 1));
        }
    }
}

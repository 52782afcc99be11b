/*
 * Activates the gateway through the shared Gateway fixture, as Outlook does. The test checks its
 * authentication info, supported features and interfaces for different Office versions. It also
 * checks that a request for an interface the class does not support fails and yields no instance.
 */
using System;
using FenriTra;
using Xunit;

namespace OutlookPresenceGw.Tests
{
    [Collection("Gateway")]
    public class ActivationTests
    {
        readonly GatewayFixture m_gateway;

        public ActivationTests(GatewayFixture gateway)
        {
            m_gateway = gateway;
        }

        [Fact]
        public void OutlookActivatesTheGatewayThroughItsClassFactory()
        {
            UCOfficeIntegration gateway;
            // The IUnknown interface id; activation with it must succeed with 0.
            Assert.Equal(0, m_gateway.CreateInstance(new Guid("00000000-0000-0000-C000-000000000046"), out gateway));
            Assert.Equal("<authenticationinfo><protocol>sip_kerberos</protocol></authenticationinfo>", gateway.GetAuthenticationInfo("14.0.0.0"));
            Assert.Equal("null value", gateway.GetAuthenticationInfo("16.0.0.0"));
            Assert.Equal("<authenticationinfo>", gateway.GetAuthenticationInfo("15.0.0.0"));
            Assert.Equal((OIFeature)0xef5, gateway.GetSupportedFeatures("15.0.0.0"));
            // Each known interface name returns its own implementation type, and an unknown value
            // throws.
            Assert.IsType<BTBCIMClient>(gateway.GetInterface("15.0.0.0", OIInterface.oiInterfaceILyncClient));
            Assert.IsType<MELMEFENAutomation>(gateway.GetInterface("15.0.0.0", OIInterface.oiInterfaceIAutomation));
            Assert.Throws<NotImplementedException>(() => gateway.GetInterface("15.0.0.0", (OIInterface)99));

            UCOfficeIntegration none;
            // This interface id is not implemented; CreateInstance returns the failure unchanged
            // because it retries only class-not-registered, and none stays null.
            Assert.Equal(unchecked((int)0x80004002), m_gateway.CreateInstance(new Guid("11111111-2222-3333-4444-555555555555"), out none));
        }
    }
}

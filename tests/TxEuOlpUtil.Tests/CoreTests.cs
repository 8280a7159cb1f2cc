using TxEuOlpUtil;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class CoreTests
    {
        [Fact]
        public void ConversionsGiveTheCallersSentinelsOnBadInput()
        {
            Assert.Equal(12, COlpUtilMisc.StringToInt("12"));
            Assert.Equal(7, COlpUtilMisc.StringToInt("7 (def)"));
            Assert.Equal(-99999, COlpUtilMisc.StringToInt("1.5"));
            Assert.Equal(-99999, COlpUtilMisc.ObjectToInt("abc"));
            Assert.Equal(2.5, COlpUtilMisc.StringToDouble("2.5"));
            Assert.Equal(-999999.270471, COlpUtilMisc.ObjectToDouble(null));
            Assert.Equal(-999999.270471m, COlpUtilMisc.StringToDecimal("x"));
            Assert.True(COlpUtilMisc.DecimalToBool(COlpUtilMisc.BoolToDecimal(true)));
            Assert.False(COlpUtilMisc.IsNumeric("1,5x"));
        }

        [Fact]
        public void ControllerLicenseIsRefused()
        {
            string sKey = "OLP_EXAMPLE";
            Assert.False(COlpUtilMisc.CheckOutControllerLicense(ref sKey, "RE"));
            Assert.Equal("OLP_EXAMPLE", sKey);
        }
    }
}

using System;
using System.Collections.Specialized;

namespace TxEuOlpUtil
{
	/// <summary>
    /// The COlpUtilRobotParametersDataDefinition is a public data structure that holds
    /// all relevant data and meta data relevant to a specific robot Param.   
	/// </summary>
	public class COlpUtilRobotParametersDataDefinition
	{
		public String	Name;
		public EnumOlpUtilParamDataType	Type;
        public int      MinIndex1;
		public int		MaxIndex1;
        public int      MinIndex2;
		public int		MaxIndex2;
		public int		MaxLength;
		public double	MinValue;
		public double	MaxValue;
        public double   MinValueX;
        public double   MaxValueX;
        public double   MinValueY;
        public double   MaxValueY;
        public double   MinValueZ;
        public double   MaxValueZ;
        public StringCollection ComboItems;
        public String	DefaultValue;

        public COlpUtilRobotParametersDataDefinition()
	    {
			
		    MinValue = -999999.270471;
		    MaxValue = 999999.270471;
            MinValueX = -999999.270471;
            MaxValueX = 999999.270471;
            MinValueY = -999999.270471;
            MaxValueY = 999999.270471;
            MinValueZ = -999999.270471;
            MaxValueZ = 999999.270471;
            MinIndex1 = 0;
            MaxIndex1 = 0;
            MinIndex2 = 0;
            MaxIndex2 = 0;
            MaxLength = 99999;
		    DefaultValue = string.Empty;
	    }

        public COlpUtilRobotParametersDataDefinition(COlpUtilRobotParametersDataDefinition data)
        {
		    Type = data.Type;
		    ComboItems = data.ComboItems;
		    MinValue = data.MinValue;
		    MaxValue = data.MaxValue;
            MinValueX = data.MinValueX;
            MaxValueX = data.MaxValueX;
            MinValueY = data.MinValueY;
            MaxValueY = data.MaxValueY;
            MinValueZ = data.MinValueZ;
            MaxValueZ = data.MaxValueZ;
            MinIndex1 = data.MinIndex1;
            MaxIndex1 = data.MaxIndex1;
            MinIndex2 = data.MinIndex2;
            MaxIndex2 = data.MaxIndex2;
            MaxLength = data.MaxLength;
            DefaultValue = data.DefaultValue;
	    }
    }
}

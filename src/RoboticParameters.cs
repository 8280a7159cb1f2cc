/*
 * Defines named robotic parameter values. An abstract base stores the name, and each of five
 * subclasses adds one read-only value of a single type (string, double, integer, transformation or
 * vector). That value is set once by its constructor and exposed through Value.
 */
using System.Text.RegularExpressions;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
	#region RoboticParameters
    /// <summary>
    /// The dummy-parameter prefix regex matches one or more word characters followed by a colon at
    /// the very start. For example, "Speed:100" matches "Speed:", while "My Speed:1" (space in the
    /// name) and ":5" (no name) do not. Subclasses get their name only through this base
    /// constructor.
    /// </summary>
    public abstract class COlpUtilRoboticParameter
	{
		/// <summary>
		/// For validating dummy parameters, we pass them as strings that hold Name:Value
		/// This matches the name and separator at the beginning of the value.
		/// </summary>
		internal static readonly Regex C_REGEX_DUMMY_ROBOTIC_PARAMETER_PREFIX = new Regex("^\\w+:");

		protected string m_name;

		public COlpUtilRoboticParameter(string name)
		{
			m_name = name;
		}

		public string Name
		{ get { return m_name; } }
	}

	public class COlpUtilStringRoboticParameter : COlpUtilRoboticParameter
	{
		protected string m_value;

		public COlpUtilStringRoboticParameter(string name, string val) : base(name) 
		{
			m_value = val;
		}
		
		public string  Value
		{ get { return m_value; } }
	}

	public class COlpUtilDoubleRoboticParameter : COlpUtilRoboticParameter
	{
		protected double m_value;

		public COlpUtilDoubleRoboticParameter(string name, double val) : base(name) 
		{
			m_value = val;
		}

        public double Value
        { get { return m_value; } }
	}

	public class COlpUtilIntegerRoboticParameter : COlpUtilRoboticParameter
	{
		protected int m_value;
       
		public COlpUtilIntegerRoboticParameter(string name, int val) : base(name) 
		{
			m_value = val;
		}
		
		public int Value
		{ get { return m_value; } }
	}

	public class COlpUtilTransformationRoboticParameter : COlpUtilRoboticParameter
	{
		protected TxTransformation m_value;
       
		public COlpUtilTransformationRoboticParameter(string name, TxTransformation val) : base(name) 
		{
			m_value = val;
		}
		
		public TxTransformation  Value
		{ get { return m_value; } }
	}

	public class COlpUtilVectorRoboticParameter : COlpUtilRoboticParameter
	{
		protected TxVector m_value;

		public COlpUtilVectorRoboticParameter(string name, TxVector val) : base(name) 
		{
			m_value = val;
		}
		
		public TxVector  Value
		{ get { return m_value; } }
	}
	#endregion
}

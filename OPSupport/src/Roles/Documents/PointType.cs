namespace OPSupport.Roles.Documents
{
	/// <summary>Indicates the type of point of a particular key in role</summary>
	public enum PointType
	{
		/// <summary>undefined</summary>
		None = 0,
		/// <summary>analog input</summary>
		AnalogInput,
		/// <summary>analog output</summary>
		AnalogOutput,
		/// <summary>analog value object</summary>
		AnalogValue,
		/// <summary>binary input</summary>
		BinaryInput,
		/// <summary>sbinary output</summary>
		BinaryOutput,
		/// <summary>binary value object</summary>
		BinaryValue,
		/// <summary>multistate input</summary> 
		MultiStateInput,
		/// <summary>multistate output</summary>
		MultiStateOutput,
		/// <summary>multistate value object</summary>
		MultiStateValue
	}
}

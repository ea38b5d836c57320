/*
 * A choice schema over alternative element schemas: IsChoice is always true and, unlike the base
 * class, a default choice name is stored.
 */
using System;

namespace TMetadata
{
	class TDataTypeChoiceSchema : TDataTypeSchema
	{
		string m_default;
		public TDataTypeChoiceSchema(IDataTypeSchema[] choices, string name) : base(choices, name)
		{}

		#region IDataTypeSchema Members

		public override bool IsChoice
		{
			get
			{
				return true;
			}
		}

		public override string DefaultChoice
		{
			get
			{
				return m_default;
			}
			set
			{
				m_default = value;
			}
		}

		/// <summary>
		/// A matching name returns this; otherwise a new choice is built over the same element
		/// array and keeps the default choice.
		/// </summary>
		public override IDataTypeSchema CopySchema(string newName)
		{
			TDataTypeChoiceSchema schema = this;
			if (!Name.Equals(newName))
			{
				schema = new TDataTypeChoiceSchema(GetElements(), newName);
				schema.DefaultChoice = DefaultChoice;
			}
			return schema;
		}

		#endregion
	}
}

using System;
using System.Collections.Generic;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;
using TOPKernel;

namespace OPSupport.App
{
	/// <summary>
	/// This class is used to execute composite command
	/// </summary>
	public class AppCompositeCommand : AppBase
	{
		/// <summary>
		/// Commands are kept in the order they were added; Execute relies on list position to map
		/// each batch's outputs back to their entries.
		/// </summary>
		private readonly IList<CompositeCommand> m_CompositeCommands;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:AppCompositeCommand"/> class.
		/// </summary>
		public AppCompositeCommand()
		{
			m_CompositeCommands = new List<CompositeCommand>();
		}

		/// <summary>
		/// Add a read command to the composite command.
		/// </summary>
		/// <param name="a_relativeUri">The relative uri of the object.</param>
		public void AddReadCommand(string a_relativeUri)
		{
			// An empty string is rejected with ArgumentNullException too, the same as null.
			if (string.IsNullOrEmpty(a_relativeUri))
			{
				throw new ArgumentNullException("a_relativeUri");
			}

			//add to internal list for keeping in order.
			this.AddCommand(a_relativeUri, CommandType.Read, null, null);
		}

		/// <summary>
		/// Adds a read command to the composite command.
		/// </summary>
		/// <param name="a_relativeUri">The relative uri of the object.</param>
		/// <param name="a_smartValue">SmartValue is used to contain the read result.</param>
		public void AddReadCommand(string a_relativeUri, TSmartValue a_smartValue)
		{
			if (string.IsNullOrEmpty(a_relativeUri))
			{
				throw new ArgumentNullException("a_relativeUri");
			}

			//add to internal list for keeping in order.
			this.AddCommand(a_relativeUri, CommandType.Read, a_smartValue, null);
		}

		/// <summary>
		/// Adds a write command to the composite command.
		/// </summary>
		/// <param name="a_relativeUri">The relative uri of the object.</param>
		/// <param name="a_smartValue">The input smart value.</param>
		public void AddWriteCommand(string a_relativeUri, TSmartValue a_smartValue)
		{
			if (string.IsNullOrEmpty(a_relativeUri))
			{
				throw new ArgumentNullException("a_relativeUri");
			}

			//add to internal list for keeping in order.
			this.AddCommand(a_relativeUri, CommandType.Write, a_smartValue, null);
		}

		/// <summary>
		/// Adds the write command.
		/// </summary>
		/// <param name="a_relativeUri">The relative URI.</param>
		/// <param name="a_value">The a_value.</param>
		public void AddWriteCommand(string a_relativeUri, string a_value)
		{
			if (string.IsNullOrEmpty(a_relativeUri))
			{
				throw new ArgumentNullException("a_relativeUri");
			}

            // The type key picks the smart value type that AddWrite creates, so each overload
            // writes its value under a matching obix type.
            string metadataKey = "obix:str";
			this.AddWrite(a_relativeUri, metadataKey, a_value);
		}

		/// <summary>
		/// Adds the write command.
		/// </summary>
		/// <param name="a_relativeUri">The relative URI.</param>
		/// <param name="a_value">The a_value.</param>
		public void AddWriteCommand(string a_relativeUri, int a_value)
		{
			if (string.IsNullOrEmpty(a_relativeUri))
			{
				throw new ArgumentNullException("a_relativeUri");
			}

			string metadataKey = "obix:int";
			this.AddWrite(a_relativeUri, metadataKey, a_value);
		}

		/// <summary>
		/// Adds the write command.
		/// </summary>
		/// <param name="a_relativeUri">The relative URI.</param>
		/// <param name="a_value">The a_value.</param>
		public void AddWriteCommand(string a_relativeUri, double a_value)
		{
			if (string.IsNullOrEmpty(a_relativeUri))
			{
				throw new ArgumentNullException("a_relativeUri");
			}

			string metadataKey = "obix:real";
			this.AddWrite(a_relativeUri, metadataKey, a_value);
		}

		/// <summary>
		/// Adds the write command.
		/// </summary>
		/// <param name="a_relativeUri">The relative URI.</param>
		/// <param name="a_value">The a_value.</param>
		public void AddWriteCommand(string a_relativeUri, bool a_value)
		{
			if (string.IsNullOrEmpty(a_relativeUri))
			{
				throw new ArgumentNullException("a_relativeUri");
			}
            string metadataKey = "obix:bool";
			this.AddWrite(a_relativeUri, metadataKey, a_value);
		}

		/// <summary>
		/// Adds the write command.
		/// </summary>
		/// <param name="a_relativeUri">The relative URI.</param>
		/// <param name="a_value">The date time type variable.</param>
		public void AddWriteCommand(string a_relativeUri, DateTime a_value)
		{
			if (string.IsNullOrEmpty(a_relativeUri))
			{
				throw new ArgumentNullException("a_relativeUri");
			}
            string metadataKey = "obix:abstime";
			this.AddWrite(a_relativeUri, metadataKey, a_value);
		}

		/// <summary>
		/// Adds the write command.
		/// </summary>
		/// <param name="a_relativeUri">The relative URI.</param>
		/// <param name="a_value">The a_value.</param>
		public void AddWriteCommand(string a_relativeUri, TimeSpan a_value)
		{
			if (string.IsNullOrEmpty(a_relativeUri))
			{
				throw new ArgumentNullException("a_relativeUri");
			}
            string metadataKey = "obix:reltime";
			this.AddWrite(a_relativeUri, metadataKey, a_value);
		}

		/// <summary>
		/// Adds the write.
		/// </summary>
		/// <param name="a_relativeUri">The a_relative URI.</param>
		/// <param name="a_metadataKey">The a_metadata key.</param>
		/// <param name="a_value">The a_value.</param>
		private void AddWrite(string a_relativeUri, string a_metadataKey, object a_value)
		{
			if (string.IsNullOrEmpty(a_relativeUri))
			{
				throw new ArgumentNullException("a_relativeUri");
			}

        	// The factory builds an empty value of the keyed type and SetValue fills it, so the
        	// value passed in must suit that type.
        	TSmartValue value = TSmartValueFactory.CreateSmartValue(a_metadataKey);
			value.SetValue(a_value);

			this.AddWriteCommand(a_relativeUri, value);
		}

		/// <summary>
		/// Adds an empty outpu operation command to the composite command.
		/// </summary>
		/// <param name="a_relativeUri">The relative uri of the object.</param>
		public void AddOperationCommand(string a_relativeUri)
		{
			if (string.IsNullOrEmpty(a_relativeUri))
			{
				throw new ArgumentNullException("a_relativeUri");
			}

			//add to internal list for keeping in order.
			TSmartValue input = TSmartValueFactory.CreateSmartValue("obix:Nil");
			TSmartValue output = TSmartValueFactory.CreateSmartValue("obix:Nil");
			this.AddCommand(a_relativeUri, CommandType.Operation, input, output);
		}

		/// <summary>
		/// Adds an operation command to the composite command.
		/// </summary>
		/// <param name="a_relativeUri">The relative uri of the object.</param>
		/// <param name="a_input">The smart value contains the operation input.</param>
		public void AddOperationCommand(string a_relativeUri, TSmartValue a_input)
		{
			if (string.IsNullOrEmpty(a_relativeUri))
			{
				throw new ArgumentNullException("a_relativeUri");
			}

			// A null input is swapped for a Nil value, so the command never carries a null input.
			if(null == a_input)
			{
				a_input = TSmartValueFactory.CreateSmartValue("obix:Nil");
			}
			
			//add to internal list for keeping in order.
			TSmartValue output = TSmartValueFactory.CreateSmartValue("obix:Nil");
			this.AddCommand(a_relativeUri, CommandType.Operation, a_input, output);
		}

		/// <summary>
		/// Adds an operation command to the composite command.
		/// </summary>
		/// <param name="a_relativeUri">The relative uri of the object.</param>
		/// <param name="a_input">The smart value contains the operation input.</param>
		/// <param name="a_output">The smart value to contain the operation output.</param>
		public void AddOperationCommand(string a_relativeUri, TSmartValue a_input, TSmartValue a_output)
		{
			if (string.IsNullOrEmpty(a_relativeUri))
			{
				throw new ArgumentNullException("a_relativeUri");
			}

			if (null == a_input)
			{
				a_input = TSmartValueFactory.CreateSmartValue("obix:Nil");
			}

			// A null output is swapped for a Nil value, so Execute has a value to write the result
			// into.
			if (null == a_output)
			{
				a_output = TSmartValueFactory.CreateSmartValue("obix:Nil");
			}

			//add to internal list for keeping in order.
			this.AddCommand(a_relativeUri, CommandType.Operation, a_input, a_output);
		}


		/// <summary>
		/// Adds the command.
		/// </summary>
		/// <param name="a_RelativeUri">A_ relative URI.</param>
		/// <param name="a_CommandType">Type of the a_ command.</param>
		/// <param name="a_Input">The a_ input.</param>
		/// <param name="a_OutPut">The a_ out put.</param>
		private void AddCommand(
			string a_RelativeUri,
			CommandType a_CommandType,
			TSmartValue a_Input,
			TSmartValue a_OutPut)
		{
			// Index is left at zero here and only gets set when ExecuteBatch adds the command to a
			// TCompositeCommand.
			this.m_CompositeCommands.Add(new CompositeCommand { RelativeUri = a_RelativeUri, CommandType = a_CommandType, Input = a_Input, Output=a_OutPut });
		}

		/// <summary>
		/// Clear all commands.
		/// </summary>
		public void Clear()
		{
			this.m_CompositeCommands.Clear();
		}

		/// <summary>
		/// Executes all added read command.
		/// <remarks>
		/// The original object order may be changed after execution.
		/// </remarks>
		/// </summary>
		public TStatus Execute()
		{
			var ret = TStatus.OK;
			// A result of -1 or a value no smaller than the command count sends everything in one
			// batch; any other value is used as the largest batch size.
			var faults = this.CalculateBatchSize();
			TCompositeCommand command = (TCompositeCommand)CommunicationLink.CreateCommand(TCommand.CommandType.COMPOSITE);
			command.URI = new TEvoxURI(ServerAddress);

			// If faults were zero, no batch would ever reach that size, and only the last command
			// would trigger one run carrying every command.
			if (faults == -1 || faults >= this.m_CompositeCommands.Count)
			{
				// On the single-batch path, Output is not copied back from the executed command;
				// only the batched path below does that.
				ret = ExecuteBatch(this.m_CompositeCommands, command);
			}
			else
			{
				// index counts commands taken so far, so the final partial batch still runs when
				// index reaches the total count.
				var index = 0;
				var batch = 0;
				IList<CompositeCommand> compositeCommands = new List<CompositeCommand>();
				foreach (var tempCommand in this.m_CompositeCommands)
				{
					compositeCommands.Add(tempCommand);
					index++;
					if (compositeCommands.Count.Equals(faults) || index.Equals(this.m_CompositeCommands.Count))
					{
						// The same TCompositeCommand is reused for every batch, so commands from
						// the previous batch must be cleared before adding the next ones.
						command.ClearCommands();
						ret = ExecuteBatch(compositeCommands, command);
						// The first failing batch stops the loop, and its status is returned;
						// batches already run are not undone.
						if (!ret.Equals(TStatus.OK))
						{
							break;
						}

						foreach (var temp in compositeCommands)
						{
							var localIndex = temp.Index;
							// This assumes temp.Index is the position within the batch, counted
							// from 0. For example, with a batch size of 3, the second batch (batch
							// = 1) at local index 2 maps to overall position 5.
							var tempIndex = batch*faults + localIndex;
							this.m_CompositeCommands[tempIndex].Output = command.GetOutputSmartValue(localIndex);
						}

						compositeCommands.Clear();
						batch++;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Executes the batch.
		/// </summary>
		/// <param name="aCompositeCommands">A_ composite commands.</param>
		/// <param name="aCommand">A_ command.</param>
		/// <returns></returns>
		private static TStatus ExecuteBatch(IEnumerable<CompositeCommand> aCompositeCommands, TCompositeCommand aCommand )
		{
			foreach (var tempCommand in aCompositeCommands)
			{
				// idx stays -1 only if the command type matches none of the cases below.
				var idx = -1;
				var relativeLocation = tempCommand.RelativeUri;
				var input = tempCommand.Input;
				switch (tempCommand.CommandType)
				{
					case CommandType.Read:
						// For reads, Input is the smart value that holds the result, which is null
						// when the one-argument overload was used.
						idx = aCommand.AddReadCommand(relativeLocation, input);
						break;
					case CommandType.Write:
						idx = aCommand.AddWriteCommand(relativeLocation, input);
						break;
					case CommandType.Operation:
						idx = aCommand.AddOperationCommand(relativeLocation, input, tempCommand.Output);
						break;
				}
				// The index returned by the composite command is saved so Execute can fetch this
				// command's output afterwards.
				tempCommand.Index = idx;
			}
			return aCommand.Execute();
		}

		private enum CommandType
		{
			Read,
			Write,
			Operation
		}

		#region Nested type: CompositeCommand

		private class CompositeCommand
		{
			/// <summary>
			/// Gets or sets the index.
			/// </summary>
			/// <value>The index.</value>
			public int Index { get; set; }
			/// <summary>
			/// Gets or sets Uri.
			/// </summary>
			/// <value>The Uri.</value>
			public string RelativeUri { get; set; }
			/// <summary>
			/// Gets or sets the command type.
			/// </summary>
			/// <value>The type of the command.</value>
			public CommandType CommandType { get; set; }
			/// <summary>
			/// Gets or sets the input.
			/// </summary>
			/// <value>The input.</value>
			public TSmartValue Input { get; set; }
			/// <summary>
			/// Gets or sets the output.
			/// </summary>
			/// <value>The output.</value>
			public TSmartValue Output { get; set; }
		}

		#endregion
	}
}

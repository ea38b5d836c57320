namespace Melremex.TTU.Data
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using TObjectModel;
	using TObjectModel.TObjectMgr;
	using OPSupport;
	using OPSupport.App;
	using System.Windows.Forms;
    using Melremex.TTU.Helper;
    using System.Globalization;
    using System.Threading;
    using TOPBase;

	/// <summary>
	/// Class used to manage point overides (CSSPM-5805)
	/// </summary>
	internal class TPointOverride : IPointOverride
	{
		/// <summary>
		/// Array containing current priority values
		/// </summary>
		private Dictionary<int, string> m_PriorityArray = new Dictionary<int, string>();
		
		/// <summary>
		/// Array containing priority owners
		/// </summary>
		private Dictionary<int, string> m_PriorityOwners = new Dictionary<int, string>();

		/// <summary>
		/// Overridable priorities
		/// </summary>
		private static Dictionary<int, string> m_priorities = null;

		/// <summary>
		/// The Point associated to the Override
		/// </summary>
		private readonly TPointBaseLight m_point;

        /// <summary>
        /// Initializes a new instance of the <see cref="TPointOverride"/> class.
        /// </summary>
        /// <param name="a_point">The point.</param>
        internal TPointOverride(TPointBaseLight a_point)
        {
            this.m_point = a_point;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TPointOverride"/> class from the point smart value.
        /// </summary>
        /// <param name="a_pointSv">The point smart value.</param>
        /// <param name="a_point">The point.</param>
        internal TPointOverride(TSmartValue a_pointSv, TPointBaseLight a_point)
        {
            try
            {
                this.m_point = a_point;
                if (a_pointSv.ConstituantSmartValues.Contains("activePriority"))
                {
                    this.SetActivePriority(a_pointSv.GetSmartValue("activePriority"));
                }
                if (a_pointSv.ConstituantSmartValues.Contains("priorityArray"))
                {
                    this.SetPriorityArray(a_pointSv.GetSmartValue("priorityArray"));
                }
                if (a_pointSv.ConstituantSmartValues.Contains("priorityOwners"))
                {
                    this.SetPriorityOwners(a_pointSv.GetSmartValue("priorityOwners"));
                }
                // Only the active priority's time is read. When no priority is active (0),
                // ControlTimeRemaining is left null.
                if (a_pointSv.ConstituantSmartValues.Contains("controlTimeRemaining") && (this.ActivePriority > 0))
                {
                    // Priorities are numbered from 1, but the constituents of controlTimeRemaining
                    // are keyed from "0", so priority 8 reads the entry "7". This relies on
                    // SetActivePriority above having run first.
                    this.ControlTimeRemaining = (TimeSpan)(a_pointSv.GetSmartValue("controlTimeRemaining").ConstituantSmartValues[(this.ActivePriority - 1).ToString()].GetValue());
                }
                if (a_pointSv.ConstituantSmartValues.Contains("lastControlTime"))
                {
                    TSmartValue svLastControlTime = a_pointSv.GetSmartValue("lastControlTime");
                    this.LastControlTime = (DateTime)(svLastControlTime.GetValue());
                }
                if (a_pointSv.ConstituantSmartValues.Contains("activePriority"))
                {
                    this.ActivePriority = (int)a_pointSv.GetSmartValue("activePriority").GetValue();
                }
                if (a_pointSv.ConstituantSmartValues.Contains("relinquishDefault"))
                {
                    this.RelinquishDefaultValue = a_pointSv.GetSmartValue("relinquishDefault").GetValue().ToString();
                }
            }
            catch (Exception exc)
            {
                TPointUtilities.Log.writeLog(string.Format("TPointOverride : - {0}", exc.Message), Functions.Utilities.LogType.Error);
            }
        }

        /// <summary>
        /// Gets or sets the active priority.
        /// </summary>
        /// <value>
        /// The active priority.
        /// </value>
        public int ActivePriority { get; set; }
        
        /// <summary>
        /// Gets if Point is currently on AWB-Override.
        /// </summary>
        public Boolean IsAWBOverride
        {
            get
            {
                // True only at priority 4.
                if (!this.ActivePriority.Equals(4))
                {
                    return false;
                }
                return true;
                
            }
        }

        /// <summary>
        /// Gets or sets the Array containing current priority values.
        /// </summary>
        /// <value>
        /// The priority array.
        /// </value>
        public Dictionary<int, string> PriorityArray
        {
            get
            {
                Dictionary<int, string> priorityArray = new Dictionary<int, string>();

                if (this.m_point is IAnalogPointBaseLight)
                {
                    int dim = ((IAnalogPointBaseLight)this.m_point).Dimensionality;

                    foreach (int key in this.m_PriorityArray.Keys)
                    {
                        double byReference;
                        // Entries that do not parse as invariant-culture numbers are left out of
                        // the analog display view.
                        if (double.TryParse(this.m_PriorityArray[key],NumberStyles.Any,CultureInfo.InvariantCulture,out byReference))
                        {                            
                            // Converted from device units to display units using the point's
                            // dimensionality.
                            priorityArray[key] = Convert.ToString(TUnitsHelper.GetValueForDisplay(dim, byReference));
                        }
                    }
                }
                else
                {
                    // For non-analog points the internal dictionary itself is returned, so changes
                    // made by the caller show up here until the next SetPriorityArray.
                    priorityArray = this.m_PriorityArray;
                }


                return priorityArray;
            }
        }    

        /// <summary>
        /// Gets or sets the Array containing priority owners.
        /// </summary>
        /// <value>
        /// The priority owners.
        /// </value>
        public Dictionary<int, string> PriorityOwners
        {
            get
            {
                return this.m_PriorityOwners;
            }
        }

        /// <summary>
        /// Gets or sets the current owner of the active priority.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        internal String Owner 
        {
            get
            {               
                string owner = string.Empty;
                // A priority of 0 means none is active. Owner is then empty, as it is when that
                // priority has no recorded owner.
                if ((this.ActivePriority > 0) && (this.PriorityOwners.ContainsKey(this.ActivePriority)))
                {
                    owner = this.PriorityOwners[this.ActivePriority];
                }
                return owner; 
            }
        }

		/// <summary>
		/// Gets or sets the control time remaining until the point returns to the automatic 
		/// program.
		/// </summary>
		/// <value>
		/// The control time remaining.
		/// </value>
		public TimeSpan? ControlTimeRemaining { get; set; }

		/// <summary>
		/// Gets the list of priorities offering override capabilities.
		/// </summary>
		/// <value>
		/// The overridable priorities.
		/// </value>
		public Dictionary<int, string> OverridablePriorities
		{
			get
			{
				// Static and built once, then shared by every instance. The four override
				// priorities 1, 8, 11 and 13 and their resource texts are not looked up again.
				if (m_priorities == null) 
				{

					m_priorities = new Dictionary<int,string>(4);

					m_priorities.Add(1, TPointUtilities.GetResourceString("s100085"));
					m_priorities.Add(8, TPointUtilities.GetResourceString("s100086"));
					m_priorities.Add(11, TPointUtilities.GetResourceString("s100087"));
					m_priorities.Add(13, TPointUtilities.GetResourceString("s100088"));

				}
				return m_priorities;
			}
		}

        /// <summary>
        /// Whether point is currently in Manual-Override or not.
        /// </summary>
        /// <returns></returns>
        public Boolean isManualOverride()
        {
            // True only at priorities 1, 8, 11 or 13.
            if (OverridablePriorities.ContainsKey(this.ActivePriority))
            {
                return true;
            }
            return false;
        }

		/// <summary>
		/// The point property "last control time".
		/// Used to determine the timrstamp for the last release to auto.  
		/// </summary>
		public DateTime? LastControlTime{ get; private set; }

		/// <summary>
		/// The point property "relinquish default".  Used to tell what the default value 
		/// control to once all higher priority controls have been released.  
		/// </summary>
		public string RelinquishDefaultValue { get; internal set; }

		/// <summary>
		/// The point property "reliability".  This is used to determine the validity of the 
		/// point and it's data.
		/// </summary>
		public int Reliability { get; set; }


		/// <summary>
		/// Get the override input contract.
		/// </summary>
		/// <param name="a_pointType"></param>
		/// <returns></returns>
		private string GetOverrideInputContract(TPointMajorType a_pointType)
		{
			string contract = string.Empty;
			switch (a_pointType)
			{
				case TPointMajorType.Analog:
					contract = "melremex:realCommand_v1/";
					break;
				case TPointMajorType.Binary:
					contract = "melremex:binaryCommand_v1/";
					break;
				case TPointMajorType.Multistate:                    
					contract = "melremex:integerCommand_v1/";
					break;
			}

			return contract;
		}

		/// <summary>
		/// Get the override output contract. 
		/// </summary>
		/// <param name="a_pointType"></param>
		/// <returns></returns>
		private string GetOverrideOutputContract(TPointMajorType a_pointType)
		{
			string contract = string.Empty;
			switch (a_pointType)
			{
				case TPointMajorType.Analog:
					contract = "obix:real";
					break;
				case TPointMajorType.Binary:
					contract = "obix:bool";
					break;
				case TPointMajorType.Multistate:                    
					contract = "obix:int";
					break;
			}

			return contract;
		}

		/// <summary>
		/// Overrides the point with the specified value at the specified priority.
		/// </summary>
		/// <param name="a_value">The value to command.</param>
		/// <param name="a_priority">The priority.</param>
		/// <param name="a_owner">The owner of the override.</param>
		/// <param name="a_ctlTimeRem">The control time remaining.</param>
		/// <param name="a_IsDelayRead">if set to <c>true</c> [delayed read].</param>
		/// <returns></returns>
		public TStatus OverridePoint(object a_value, 
            int a_priority, 
            string a_owner,
            TimeSpan a_ctlTimeRem,
            bool a_IsDelayRead)
		{
			TStatus status = TStatus.nvStatUnknown;

            try
            {
                // A factory lock on the priority array blocks the write and shows a message
                // instead. In that case the status stays nvStatUnknown.
                if (!this.m_point.FactoryLocks[TFactoryLocks.priorityArrayLock])
                {
                    // Create a smart value of type Contract.
                    TSmartValue inputSv = TConnectionManager.UniqueInstance.CreateSmartValue(this.GetOverrideInputContract(this.m_point.MajorType));
                    TSmartValue outputSv = TConnectionManager.UniqueInstance.CreateSmartValue(this.GetOverrideOutputContract(this.m_point.MajorType));

                    // An unsupported point type yields an empty contract. Filling the fields is
                    // then skipped.
                    if (inputSv != null)
                    {
                        // Perform down conversion when required
                        if (this.m_point.MajorType == TPointMajorType.Analog)
                        {
                            IAnalogPointBaseLight analogpt = (IAnalogPointBaseLight)this.m_point;
                            double doubleValue;
                            double.TryParse(a_value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue);
                            // The value arrives in display units and is converted to device units
                            // before being sent.
                            double doubleVal2 = TUnitsHelper.GetValueForDevice(analogpt.Dimensionality, doubleValue);
                            inputSv.GetSmartValue("value").SetValue(doubleVal2);
                        }
                        else if (this.m_point.MajorType == TPointMajorType.Binary)
                        {
                            IBinaryPointBaseLight binpoint = (IBinaryPointBaseLight)this.m_point;
                            // Sends true only when the value equals the point's active text. Any
                            // other value sends false.
                            inputSv.GetSmartValue("value").SetValue(a_value.Equals(binpoint.ActiveText));
                        }
                        else if (this.m_point.MajorType == TPointMajorType.Multistate)
                        {
                            Dictionary<int, string> stateText = ((TMultistatePointBaseLight)this.m_point).StateText;
                            foreach (KeyValuePair<int, string> state in stateText)
                            {
                                // Matches the given text against the state texts and sends that
                                // state's number. If nothing matches, no value is set.
                                if (state.Value.Equals(a_value))
                                {
                                    inputSv.GetSmartValue("value").SetValue(state.Key);
                                    break;
                                }
                            }
                        }
                        
                        inputSv.GetSmartValue("priority").SetValue(a_priority);
                        inputSv.GetSmartValue("user").SetValue(a_owner);
                        inputSv.GetSmartValue("overrideTime").SetValue(a_ctlTimeRem);
                        
                    }
                    
                    AppOperation opOverride = new AppOperation();
                    opOverride.ServerAddress = this.m_point.PointsLight.ParentDevice.ConnectionInfo.Address;

                    opOverride.RelativeLocation = this.m_point.PointUri.FomatUri("command");
                    opOverride.InputValue = inputSv;
                    opOverride.OutputValue = outputSv;

                    // The point is re-read only after a successful command. Otherwise
                    // nvStatUnknown is returned.
                    if (opOverride.PerformOperation(null, null) == TStatus.nvStatSuccess)
                    {
                        status = this.RefreshOverrideInfo(opOverride, a_IsDelayRead);
                    }
                }
                else
                {
                    MessageBox.Show(TPointUtilities.GetResourceString("s100094"), TPointUtilities.GetResourceString("s100062"));
                }
            }
            catch (Exception exc)
            {
                TPointUtilities.Log.writeLog(string.Format("TPointOverride.OverridePoint: - {0}", exc.Message), Functions.Utilities.LogType.Error);
            }
			return status;		
		}

        /// <summary>
        /// Points the override.
        /// </summary>
        /// <param name="a_value">The value to command.</param>
        /// <param name="a_priorityInfo">The priority info.</param>
        /// <param name="a_ctlTimeRem">The control time remaining.</param>
        /// <param name="a_IsDelayRead">if set to <c>true</c> [delayed read].</param>
        /// <returns></returns>
        public TStatus OverridePoint(object a_value, 
            string a_priorityInfo,
            TimeSpan a_ctlTimeRem,
            bool a_IsDelayRead)
        {
            TStatus status = TStatus.nvStatUnknown;
            try
            {
                // When no overridable entry's text matches, the command goes out at priority 16
                // with an empty owner.
                int priorityToSet = 16;
                string user = string.Empty;
                foreach (KeyValuePair<int, string> priority in OverridablePriorities)
                {
                    if (priority.Value == a_priorityInfo)
                    {
                        priorityToSet = priority.Key;
                        // The owner is the text after the first colon, trimmed. "A: B" gives "B",
                        // and text without a colon is used whole, because IndexOf returns -1 and
                        // +1 gives 0.
                        user = priority.Value.Substring(priority.Value.IndexOf(":") + 1).Trim();
                        break;                    
                    }  
                }
                
                status = this.OverridePoint(a_value, priorityToSet, user, a_ctlTimeRem, a_IsDelayRead);

            }
            catch (Exception exc)
            {
                TPointUtilities.Log.writeLog(string.Format("TPointOverride.OverridePoint: - {0}", exc.Message), Functions.Utilities.LogType.Error);
            }
            return status;	
        }

		/// <summary>
		/// This method is called to release current priority (using relinquish priority id).
		/// </summary>
		/// <returns></returns>
		public TStatus ReleasePriority(string a_priorityValue, bool a_IsDelayRead)
		{
			TStatus status = TStatus.nvStatUnknown;

            try
            {

                if (!this.m_point.FactoryLocks[TFactoryLocks.priorityArrayLock])
                {
                    // Create a smart value of type Contract.
                    TSmartValue inputSv = TConnectionManager.UniqueInstance.CreateSmartValue(this.GetOverrideInputContract(this.m_point.MajorType));
                    TSmartValue outputSv = TConnectionManager.UniqueInstance.CreateSmartValue(this.GetOverrideOutputContract(this.m_point.MajorType));

                    // Value, user and time are marked NoStatus so that only the priority is sent.
                    // This is what makes the command a release instead of a write.
                    inputSv.GetSmartValue("value").State = TSmartValue.TPropertyStatus.NoStatus;
                    inputSv.GetSmartValue("priority").SetValue(a_priorityValue);
                    inputSv.GetSmartValue("user").State = TSmartValue.TPropertyStatus.NoStatus;
                    inputSv.GetSmartValue("overrideTime").State = TSmartValue.TPropertyStatus.NoStatus;

                    AppOperation opOverride = new AppOperation();
                    opOverride.ServerAddress = this.m_point.PointsLight.ParentDevice.ConnectionInfo.Address;
                    opOverride.RelativeLocation = this.m_point.PointUri.FomatUri("command");
                    opOverride.InputValue = inputSv;
                    opOverride.OutputValue = outputSv;

                    if (opOverride.PerformOperation(null, null) == TStatus.nvStatSuccess)
                    {
                        status = this.RefreshOverrideInfo(opOverride, a_IsDelayRead);                        
                    }
                }
                else
                {
                    MessageBox.Show(TPointUtilities.GetResourceString("s100095"), TPointUtilities.GetResourceString("s100062"));
                }
            }
            catch (Exception exc)
            {
                TPointUtilities.Log.writeLog(string.Format("TPointOverride.ReleasePriority: - {0}", exc.Message), Functions.Utilities.LogType.Error);
            }
            return status;
		}

		/// <summary>
		/// Reads the value for reliability attribute.
		/// </summary>
		private void GetReliability()
		{
            try
            {
                AppObjectRead op = new AppObjectRead();
                op.ServerAddress = this.m_point.PointsLight.ParentDevice.ConnectionInfo.Address;

                op.AddObject(this.m_point.PointUri.FomatUri("lastControlTime"));
                op.AddObject(this.m_point.PointUri.FomatUri("relinquishDefault"));
                if (op.Read(null, null) == TStatus.nvStatSuccess)
                {
                    this.Reliability = Convert.ToInt32(op.GetObjectSmartValue(this.m_point.PointUri.FomatUri("reliability")).GetValue().ToString());
                }
            }
            catch (Exception exc)
            {
                TPointUtilities.Log.writeLog(string.Format("TPointOverride.ReadOverrideInfo: - {0}", exc.Message), Functions.Utilities.LogType.Error);
            }
		}

		/// <summary>
		/// Refreshes the active priority, control time remaining, last control time, list of 
		/// priority timmings, list of priority owners, and list of priorities and their values.
		/// </summary>
		private TStatus RefreshOverrideInfo(AppOperation a_opOverride, bool a_IsDelayRead)
		{
            // The command's output value carries the point's present value, which the refresh
            // stores as ActualValue.
            return RefreshOverrideInfo(a_opOverride.OutputValue, a_IsDelayRead);
			
		}

        public TStatus RefreshOverrideInfo(TSmartValue a_pointValue, bool a_IsDelayRead)
        {

            // The output cast must match the point type: double for analog, bool for binary and
            // int for multistate.
            if (this.m_point.MajorType == TPointMajorType.Analog)
            {
                ((TAnalogPointBaseLight)this.m_point).ActualValue = (double)a_pointValue.GetValue();
            }
            else if (this.m_point.MajorType == TPointMajorType.Binary)
            {
                ((TBinaryPointBaseLight)this.m_point).ActualValue = (bool)a_pointValue.GetValue();
            }
            else if (this.m_point.MajorType == TPointMajorType.Multistate)
            {
                ((TMultistatePointBaseLight)this.m_point).ActualValue = (int)a_pointValue.GetValue();
            }
            
            // Blocks the calling thread, which may be the UI thread, for 1.5 seconds.
            if (a_IsDelayRead)
            {
                //Adding delay after performing the override operation to allow the device to read the new
                //value of control time remaining else the it won't be updated
                Thread.Sleep(TimeSpan.FromSeconds(1.5));
            }
            
            AppObjectRead opObjectRead = new AppObjectRead();
            opObjectRead.ServerAddress = this.m_point.PointsLight.ParentDevice.ConnectionInfo.Address;
            opObjectRead.AddObject(this.m_point.PointUri.FomatUri("statusFlags"));
            opObjectRead.AddObject(this.m_point.PointUri.FomatUri("controlTimeRemaining"));
            opObjectRead.AddObject(this.m_point.PointUri.FomatUri("lastControlTime"));
            opObjectRead.AddObject(this.m_point.PointUri.FomatUri("priorityArray"));
            opObjectRead.AddObject(this.m_point.PointUri.FomatUri("priorityOwners"));
            opObjectRead.AddObject(this.m_point.PointUri.FomatUri("activePriority"));
            TStatus retStatus = opObjectRead.Read(null, null);

            if (retStatus == TStatus.nvStatSuccess)
            {
                TSmartValue SVactivePriority = opObjectRead.GetObjectSmartValue(this.m_point.PointUri.FomatUri("activePriority"));
                // Must come before the control-time lookup below, which indexes by the freshly
                // read active priority.
                this.SetActivePriority(SVactivePriority);

                TSmartValue svPointStatus = opObjectRead.GetObjectSmartValue(this.m_point.PointUri.FomatUri("statusFlags"));
                this.m_point.PointStatus = this.m_point.GetPointStatus(svPointStatus);

                TSmartValue SVcontrolTimeRemaining = opObjectRead.GetObjectSmartValue(this.m_point.PointUri.FomatUri("controlTimeRemaining"));
                if ((SVcontrolTimeRemaining != null) && (this.ActivePriority > 0))
                {
                    // Same one-based to zero-based shift as the constructor: active priority 13
                    // reads the constituent "12".
                    this.ControlTimeRemaining = (TimeSpan)(SVcontrolTimeRemaining.ConstituantSmartValues[(this.ActivePriority - 1).ToString()].GetValue());
                }
                else
                {
                    // Reported as zero rather than null when the device gives no
                    // controlTimeRemaining or no priority is active. GetControlState then falls
                    // through to the non-timed states.
                    ControlTimeRemaining = new TimeSpan(0, 0, 0);
                }
                this.LastControlTime = (DateTime)(opObjectRead.GetObjectSmartValue(this.m_point.PointUri.FomatUri("lastControlTime")).GetValue());

                this.SetPriorityArray(opObjectRead.GetObjectSmartValue(this.m_point.PointUri.FomatUri("priorityArray")));
                this.SetPriorityOwners(opObjectRead.GetObjectSmartValue(this.m_point.PointUri.FomatUri("priorityOwners")));
            
            }
            return retStatus;
        }

		/// <summary>
		/// Reads the override info.
		/// </summary>
		public void ReadOverrideInfo()
		{
            try
            {
                AppObjectRead op = new AppObjectRead();
                op.ServerAddress = this.m_point.PointsLight.ParentDevice.ConnectionInfo.Address;
                op.AddObject(this.m_point.PointUri.FomatUri("lastControlTime"));
                op.AddObject(this.m_point.PointUri.FomatUri("relinquishDefault"));

                if (op.Read(null, null) == TStatus.nvStatSuccess)
                {
                    this.LastControlTime = (DateTime)(op.GetObjectSmartValue(this.m_point.PointUri.FomatUri("lastControlTime")).GetValue());
                    RelinquishDefaultValue = op.GetObjectSmartValue(this.m_point.PointUri.FomatUri("relinquishDefault")).GetValue().ToString();
                }
            }
            catch (Exception exc)
            {
                TPointUtilities.Log.writeLog(string.Format("TPointOverride.ReadOverrideInfo: - {0}", exc.Message), Functions.Utilities.LogType.Error);
            }
		}
		

		/// <summary>
		/// Set the activePriority from the SV sent.
		/// </summary>
		/// <param name="a_pointSV">The_point_ SV.</param>
		public void SetActivePriority(TSmartValue a_pointSV)
		{
			// A null value leaves the previous active priority in place.
			if (a_pointSV.GetValue() != null)
			{
				this.ActivePriority = (int)a_pointSV.GetValue();
			}
		}
		
		/// <summary>
		/// Sets priority array as per the SV passed.  Modifies PriorityArray[] values for display.
		/// </summary>
		public void SetPriorityArray(TSmartValue a_svPriorityArray)
		{
			// Rebuilt on every call so that priorities released since the last read do not linger.
			this.m_PriorityArray = new Dictionary<int, string>();
			if (a_svPriorityArray.Count > 0)
			{
				// Always walks exactly 16 slots, so the device value is expected to hold the
				// constituents "0" to "15".
				for (int index = 0; index < 16; index++)
				{
					if (a_svPriorityArray.ConstituantSmartValues[index.ToString()].State != TSmartValue.TPropertyStatus.NoStatus)
					{
                        
						string value = a_svPriorityArray.ConstituantSmartValues[index.ToString()].GetValue().ToString();
						// Keys are priority numbers 1 to 16 built from the constituents "0" to
						// "15". Slots whose state is NoStatus are left out, so a released priority
						// has no key.
						this.m_PriorityArray.Add(index + 1, value);
					}
				}
            }
            // Must run after m_PriorityArray is filled, because it enumerates the PriorityArray
            // keys built from it.
            UpdateLocalControlPriorityArray(a_svPriorityArray);
		}

        /// <summary>
        /// Gets the priority array which contains locale aware values
        /// </summary>
        internal Dictionary<int, double> PriorityArrayLocalControl { get; private set; }

        /// <summary>
        /// This method gets the local aware values and the original value of priority array.
        /// This method is execucted only for AnalogPoints
        /// </summary>
        /// <param name="a_PriorityArraySV">Original value of priority array</param>
        private void UpdateLocalControlPriorityArray(TSmartValue a_PriorityArraySV)
        {
            //ProrityArray value we needed is only for AnalogPoints 
            if (!(this.m_point is IAnalogPointBaseLight))
            {
                return;
            }

            //Retrieve the value of priority array and associate it with associated key.
            this.PriorityArrayLocalControl = new Dictionary<int, double>();
            foreach (int key in this.PriorityArray.Keys)
            {
                // The smart value is zero-based while the keys are priority numbers, so priority 1
                // is looked up at 0.
                if (a_PriorityArraySV.Contains(key - 1))
                {
                    if (this.PriorityArray.ContainsKey(key) == true)
                    {
                        //Storing the original value in a new dictionary at the end of priority array
                        double origValue = (double)a_PriorityArraySV.GetSmartValue((key - 1)).GetValue();
                        double doubleValConv = TUnitsHelper.GetValueForDisplay(((IAnalogPointBaseLight)this.m_point).Dimensionality, origValue);
                        this.PriorityArrayLocalControl[key] = doubleValConv;
                    }
                }
            }
        }
				
		/// <summary>
		/// Sets priority owners as per the SV passed.  Modifies PriorityArray[] values for display.
		/// </summary>
		/// <param name="a_svPriorityOwners">The_sv_priority owners.</param>
		public void SetPriorityOwners(TSmartValue a_svPriorityOwners)
		{
			this.m_PriorityOwners = new Dictionary<int, string>();
			if (a_svPriorityOwners.Count > 0)
			{
				for (int index = 0; index < 16; index++)
				{
					// A missing owner slot is skipped, unlike the priority array, which expects
					// all 16 constituents to be present.
					if (a_svPriorityOwners.ConstituantSmartValues[index.ToString()] != null)
					{
						if (a_svPriorityOwners.ConstituantSmartValues[index.ToString()].State != TSmartValue.TPropertyStatus.NoStatus)
						{
							// Uses the same 1-to-16 keying as the priority array, so owners and
							// values line up by priority number.
							this.m_PriorityOwners.Add(index + 1, a_svPriorityOwners.ConstituantSmartValues[index.ToString()].GetValue().ToString());
						}
					}

				}
			}
		}
		
		/// <summary>
		/// Gets the point status as a string.
		/// </summary>
		/// <returns></returns>
		public string GetPointStatusAsString()
		{
			if (m_point.OutOfService)
            {
                if ((m_point.PointStatus == TPointStatus.pointInError) || (m_point.PointStatus == TPointStatus.pointNotResponding) || (m_point.PointStatus == TPointStatus.sensorError))
                {
                    return string.Format("{0}", TPointUtilities.GetResourceString(TEnumDescription.GetDescription(m_point.PointStatus)));
                }
            }            
            if (this.isManualOverride())
            {
                if ((m_point.PointStatus == TPointStatus.pointInError) || (m_point.PointStatus == TPointStatus.pointNotResponding) || (m_point.PointStatus == TPointStatus.sensorError))
                {
                    return string.Format( "{0}", TPointUtilities.GetResourceString(TEnumDescription.GetDescription(m_point.PointStatus)));
                }
            }
			return TPointUtilities.GetResourceString(TEnumDescription.GetDescription(m_point.PointStatus));
		}

		/// <summary>
		/// Gets the control state of the point.
		/// </summary>
		/// <returns></returns>
        public TPointControlState GetControlState()
        {

            TPointControlState retState = TPointControlState.Undefined;

            // Sensor errors and non-responding points take precedence over out of service and over
            // any override.
            switch (this.m_point.PointStatus)
            {
                case TPointStatus.sensorError:
                    retState = TPointControlState.SensorError;
                    break;

                case TPointStatus.pointNotResponding:
                    retState = TPointControlState.PointNotResponding;
                    break;

                default:
                    if (this.m_point.OutOfService)
                    {
                        retState = TPointControlState.OutOfService;
                    }
                    else if (isManualOverride() && ControlTimeRemaining.HasValue && (ControlTimeRemaining > new TimeSpan(0, 0, 0)))
                    {
                        retState = TPointControlState.ControlTimeRemaining;
                    }
                    else if (isManualOverride())
                    {
                        retState = TPointControlState.AutoExemption;
                    }
                    else if ((ActivePriority == 4) && ControlTimeRemaining.HasValue && (ControlTimeRemaining > new TimeSpan(0, 0, 0)) && ((Owner == "TU Grouping") || (Owner == "TU AWB Grouping")))
                    {
                        retState = TPointControlState.GroupOverride;
                    }
                    else if ((ActivePriority == 4) && ControlTimeRemaining.HasValue && (ControlTimeRemaining > new TimeSpan(0, 0, 0)))
                    {
                        retState = TPointControlState.ControlTimeRemaining;
                    }
                    else
                    {
                        retState = TPointControlState.None;
                    }
                    break;
            }
            return retState;
        }


        /// <summary>
        /// Gets the state of the AWB control.
        /// </summary>
        /// <returns></returns>
        public TPointControlState GetAWBControlState()
        {
            TPointControlState retState = TPointControlState.Undefined;

            switch (this.m_point.PointStatus)
            {
                case TPointStatus.sensorError:
                    retState = TPointControlState.SensorError;
                    break;

                case TPointStatus.pointNotResponding:
                    retState = TPointControlState.PointNotResponding;
                    break;

                default:
                    if (this.m_point.OutOfService)
                    {
                        retState = TPointControlState.OutOfService;
                    }
                    else if ((this.isManualOverride() || this.IsAWBOverride) && ((ControlTimeRemaining.HasValue) && (ControlTimeRemaining > new TimeSpan(0, 0, 0))))
                    {
                        retState = TPointControlState.ControlTimeRemaining;
                    }
                    else if (this.isManualOverride() || this.IsAWBOverride)
                    {
                        retState = TPointControlState.AutoExemption;
                    }
                    else
                    {
                        retState = TPointControlState.None;
                    }
                    break;

            }
            return retState;
        }

	}

}

using System;
using TObjectModel.TObjectMgr;
using TMetadata;

namespace OPSupport.App.BACNet
{
    /// <summary>
    /// Read object for BACNet Read.
    /// </summary>
    public class BACNetReadObject
    {
        /// <summary>
        /// Gets or sets the URI to read the BACNet property.
        /// </summary>
        public string URI { get; private set; }

        /// <summary>
        /// Gets or sets the BACNet object type.
        /// </summary>
        public BACNetObject BACNetObject { get; private set; }

        /// <summary>
        /// Gets or sets the BACNet property type.
        /// </summary>
        public BACNetProperty BACNetProperty { get; private set; }

        /// <summary>
        /// Gets or sets the instance number of the BACNet object and property.
        /// </summary>
        public int InstanceNumber { get; private set; }

        /// <summary>
        /// Gets the smart value after read operation.
        /// </summary>
        public TSmartValue SmartValue { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BACNetReadObject"/> class.
        /// </summary>
        /// <param name="a_BACnetObject">BACNet object.</param>
        /// <param name="a_BacnetProperty">BACnet property.</param>
        /// <param name="a_InstanceNumber">Instance number.</param>
        public BACNetReadObject(BACNetObject a_BACnetObject, BACNetProperty a_BacnetProperty, int a_InstanceNumber)
        {
            this.BACNetObject = a_BACnetObject;
            this.BACNetProperty = a_BacnetProperty;
            this.InstanceNumber = a_InstanceNumber;
            // URI is fixed at construction, since object, property and instance have private
            // setters.
            this.URI = this.PrepareUri();
        }

        /// <summary>
        /// Determines whether this BACNet Read Object has a value after the read.
        /// </summary>
        /// <returns><c>true</c> if there is a value; otherwise<c>false</c>.</returns>
        public bool HasValue()
        {
            bool hasObject = false;
            if (null != this.SmartValue)
            {
                TEvoxMetadata readMetadata = this.SmartValue.Metadata as TEvoxMetadata;
                if (null != readMetadata)
                {
                    hasObject = readMetadata.IsValType();
                }
            }
            return hasObject;
        }

        /// <summary>
        /// Gets the value of the BACNet Read Object.
        /// </summary>
        /// <returns>The value of the object. If there was an error, null is returned.</returns>
        public object GetValue()
        {
            object value = null;
            // Returns null both before a read and on error; use HasError to tell these apart.
            if (null != this.SmartValue && !(this.SmartValue is TSmartError) && null == this.SmartValue.Error)
            {
                value = this.SmartValue.GetValue();
            }
            return value;
        }

        /// <summary>
        /// Determines whether this BACNet Read Object has an error after the read.
        /// </summary>
        /// <returns><c>true</c> if there is an error; otherwise<c>false</c>.</returns>
        public bool HasError()
        {
            bool hasError = false;
            if (null != this.SmartValue)
            {
                if (this.SmartValue is TSmartError || null != this.SmartValue.Error)
                {
                    hasError = true;
                }
            }
            return hasError;
        }

        /// <summary>
        /// Gets the error message of the BACNet Read Object.
        /// </summary>
        /// <returns>The error message, or null.</returns>
        public string GetErrorMessage()
        {
            string errorMessage = null;
            if (null != this.SmartValue)
            {
                // The error is either the value itself or attached to it through Error; the value
                // itself takes precedence.
                TSmartError errVal = this.SmartValue as TSmartError;
                if (null == errVal && null != this.SmartValue.Error)
                {
                    errVal = this.SmartValue.Error;
                }
                if (null != errVal)
                {
                    errorMessage = errVal.ErrorMessage;
                }
            }
            return errorMessage;
        }

        /// <summary>
        /// Sets the smart value of the object.
        /// </summary>
        /// <param name="a_SmartValue">Smart value.</param>
        internal void SetSmartValue(TSmartValue a_SmartValue)
        {
            // Internal, so within this assembly; AppBACNetRead sets it after each Read.
            this.SmartValue = a_SmartValue;
        }

        private string PrepareUri()
        {
            int bacnetObject = (int)this.BACNetObject;
            int bacnetProperty = (int)this.BACNetProperty;
            // Uses the enums' numeric values in object, instance, property order, e.g. object 0,
            // instance 3, property 85 gives "/0/3/85/".
            return string.Format("/{0}/{1}/{2}/", bacnetObject, InstanceNumber, bacnetProperty);
        }
    }
}

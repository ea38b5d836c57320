/*
 * Wraps a TimeSpan as a smart value. SetValue accepts either a string, parsed by TimeSpan.Parse,
 * or a boxed TimeSpan. On success it clears IsNull and marks the state as changed. DeepCopy builds
 * a new instance through the copy constructor, while CopyTo writes the span and State into an
 * existing TSmartDuration.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TObjectModel.TObjectMgr
{
    /// <summary>
    /// 
    /// </summary>
    public class TSmartDuration : TSmartValue
    {
        /// <summary>
        /// 
        /// </summary>
        public TSmartDuration() : base()
        {
            // A new duration holds a zero span.
            m_timeSpan = new TimeSpan();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        [SuppressMessage(
              "Microsoft.Design",
              "CA1062:ValidateArgumentsOfPublicMethods"
        )]
        public TSmartDuration(TSmartDuration value) : base(value)
        {
            // TimeSpan is a value type, so the copy is independent of the source.
            m_timeSpan = value.m_timeSpan;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override Object GetValue()
        {
            return m_timeSpan;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public override void SetValue(Object value)
        {
            try
            {
                string valueString = value as string;
                // A string such as "01:30:00" parses to one hour thirty minutes; a malformed
                // string throws from TimeSpan.Parse, and that exception is not caught here.
                if (valueString != null)
                {
                    m_timeSpan = TimeSpan.Parse(valueString);
                }
                else
                {
                    // Unboxing any other type throws InvalidCastException, which is caught below;
                    // a null value throws NullReferenceException, which is not caught.
                    m_timeSpan = (TimeSpan)value;
                }
               
                // Reached only after a successful assignment, so a failed set leaves IsNull and
                // State unchanged.
                IsNull = false;
                State = TPropertyStatus.VALUE_CHANGED;
            }
            catch (InvalidCastException e)
            {
                // The cast error becomes the inner exception of an ArgumentException.
                throw new ArgumentException(
                    String.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        Properties.Resources.ArgumentInvalid,
                        "value",
                        e.Message
                    ),
                    e
                );
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override TSmartValue DeepCopy()
        {
            return new TSmartDuration(this);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="destination"></param>
        [SuppressMessage(
              "Microsoft.Design",
              "CA1062:ValidateArgumentsOfPublicMethods"
        )]
        public override void CopyTo(TSmartValue destination)
        {
            // The destination must be a TSmartDuration; its span and State are overwritten after
            // the base copy.
            base.CopyTo(destination);

            (destination as TSmartDuration).m_timeSpan = m_timeSpan;
            destination.State = this.State;
        }

        /// <summary>
        /// 
        /// </summary>
        private TimeSpan m_timeSpan;
    }
}

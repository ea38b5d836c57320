/*
 * URI subclass whose constructors forward to the base and whose DeepCopy keeps the derived type.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TOPBase
{
    [Serializable]
    public class TEvoxURI : URI
    {
        public TEvoxURI() : base()
        {
        }

        public TEvoxURI(TEvoxURI uri) : base(uri)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1057:StringUriOverloadsCallSystemUriOverloads")]
        public TEvoxURI(string identity) : base(identity)
        {
        }

        public TEvoxURI(Uri uri) : base(uri)
        {
            // This check runs only after the base constructor has already received the argument.
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }
        }

        public override URI DeepCopy()
        {
            return new TEvoxURI(this);
        }
    }
}

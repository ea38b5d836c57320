/*
 * Declares three read-only feedback strings (value, reference and reference name);
 * IBinaryOutputPoint inherits them.
 */
namespace Melremex.TTU.Data
{
   public interface IFeedbackData
   {
       string FeedbackValue { get; }
       string FeedbackReference { get; }
       string FeedbackReferenceName { get; }
   }
}

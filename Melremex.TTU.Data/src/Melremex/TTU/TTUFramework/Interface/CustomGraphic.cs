using TObjectModel.TObjectMgr;

namespace Melremex.TTU.TTUFramework.Interface
{
    /// <summary>
    /// Allows the user to import a graphic into ACX
    /// </summary>
    public class CustomGraphic
    {

        /// <summary>
        /// Url for the uploaded graphic.
        /// </summary>
        public string GraphicUri { get; set; }

        /// <summary>
        /// Gets/Sets the name of the graphic
        /// </summary>
        public string GraphicName { get; set; }

        /// <summary>
        /// Empty constructor for the CustomGraphic
        /// </summary>
        public CustomGraphic()
        {

        }
    }
}

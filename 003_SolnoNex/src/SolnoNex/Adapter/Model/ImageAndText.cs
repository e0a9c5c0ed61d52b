/*
 * Holds one adapter item: image resource id, optional label, crop aspect ratio, free-crop flag and
 * selection state.
 */
using Com.Pellavex.Ucrop.Model;
using SolnoNex.Core;

namespace SolnoNex.Adapter.Model
{
    public class ImageAndText
    {
        public int ImageResource { get; set; }
        public string ImageText { get; set; }
        //crop
        public AspectRatio AspectRatio { get; set; }
        public bool IsActive { get; set; }
        public bool IsFreeCrop { get; set; }
    }
}

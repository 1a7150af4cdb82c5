// Stand-in for ThinkSharp FeatureTour, which NuGet does not serve here.
// It shows no overlay: starting a tour only marks it as the one running.
namespace ThinkSharp.FeatureTouring
{
    public static class TextLocalization
    {
        public static string Next { get; set; } = "Next";

        public static string Close { get; set; } = "Close";
    }
}

namespace ThinkSharp.FeatureTouring.Models
{
    public class Step
    {
        public Step(string elementID, object header, object content, string id)
        {
            ElementID = elementID;
            Header = header;
            Content = content;
            ID = id;
        }

        public string ElementID { get; }

        public object Header { get; }

        public object Content { get; }

        public string ID { get; }
    }

    public class Tour
    {
        public static Tour ActiveTour { get; private set; }

        public string Name { get; set; }

        public bool ShowNextButtonDefault { get; set; }

        public bool EnableNextButtonAlways { get; set; }

        public Step[] Steps { get; set; }

        public void Start()
        {
            ActiveTour = this;
        }
    }
}

// Stand-in for the filter descriptors of Telerik UI for ASP.NET MVC (Kendo.Mvc), which is not
// served here. The callers only count the filters; the filter text itself is parsed again from
// the request by Models/FilterKendoGrid.
namespace Kendo.Mvc
{
    public interface IFilterDescriptor
    {
        string Text { get; }
    }

    // The `filter` value of a grid request, kept as sent.
    public class FilterDescriptor : IFilterDescriptor
    {
        public FilterDescriptor(string text) { Text = text; }

        public string Text { get; private set; }
    }
}

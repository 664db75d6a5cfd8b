// Stand-in for Kendo.Mvc.UI.DataSourceResult and the ToDataSourceResult extension of Telerik UI
// for ASP.NET MVC, which is not served here: one page of rows and the row count a grid reads.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Kendo.Mvc.UI;

namespace Kendo.Mvc.UI
{
    public class DataSourceResult
    {
        public IEnumerable Data { get; set; }

        public int Total { get; set; }
    }
}

namespace Kendo.Mvc.Extensions
{
    public static class QueryableExtensions
    {
        // Total is the count before paging; Data is the requested page when PageSize > 0.
        public static DataSourceResult ToDataSourceResult(this IEnumerable enumerable, DataSourceRequest request)
        {
            IEnumerable<object> rows = enumerable.Cast<object>();
            DataSourceResult result = new DataSourceResult { Total = rows.Count() };
            if (request.PageSize > 0)
                rows = rows.Skip((request.Page - 1) * request.PageSize).Take(request.PageSize);
            result.Data = rows.ToList();
            return result;
        }
    }
}

// Stand-in for Kendo.Mvc.UI.DataSourceRequest and its [DataSourceRequest] binder from Telerik UI
// for ASP.NET MVC, which is not served here: the paging values and filter a grid request sends.
using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace Kendo.Mvc.UI
{
    public class DataSourceRequest
    {
        public DataSourceRequest()
        {
            Page = 1;
            Filters = new List<IFilterDescriptor>();
        }

        public int Page { get; set; }

        public int PageSize { get; set; }

        public IList<IFilterDescriptor> Filters { get; set; }
    }

    // Binds a DataSourceRequest from the `page`, `pageSize` and `filter` request values.
    [AttributeUsage(AttributeTargets.Parameter)]
    public class DataSourceRequestAttribute : CustomModelBinderAttribute
    {
        public override IModelBinder GetBinder()
        {
            return new DataSourceRequestModelBinder();
        }
    }

    public class DataSourceRequestModelBinder : IModelBinder
    {
        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            DataSourceRequest request = new DataSourceRequest();
            int number;
            if (int.TryParse(GetValue(bindingContext, "page"), out number))
                request.Page = number;
            if (int.TryParse(GetValue(bindingContext, "pageSize"), out number))
                request.PageSize = number;
            string filter = GetValue(bindingContext, "filter");
            if (!string.IsNullOrEmpty(filter))
                request.Filters.Add(new FilterDescriptor(filter));
            return request;
        }

        private static string GetValue(ModelBindingContext bindingContext, string key)
        {
            ValueProviderResult result = bindingContext.ValueProvider.GetValue(key);
            return result == null ? null : result.AttemptedValue;
        }
    }
}

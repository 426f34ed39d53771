// Stand-in for MvcContrib.TestHelper's TestControllerBuilder, which NuGet does not serve:
// the members that UnitTests.cs calls. The controller gets a ControllerContext whose request
// carries Form, and a value provider made from Form (Mono's form value provider needs a live
// HttpContext.Current, which a test does not have).
using System.Collections.Specialized;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace MvcContrib.TestHelper
{
    public class TestControllerBuilder
    {
        private readonly NameValueCollection _form = new NameValueCollection();

        public NameValueCollection Form
        {
            get { return _form; }
        }

        public T CreateController<T>() where T : Controller, new()
        {
            T controller = new T();
            controller.ControllerContext = new ControllerContext(new TestHttpContext(_form), new RouteData(), controller);
            controller.ValueProvider = new FormCollection(_form);
            return controller;
        }

        private class TestHttpContext : HttpContextBase
        {
            private readonly HttpRequestBase _request;

            public TestHttpContext(NameValueCollection form)
            {
                _request = new TestHttpRequest(form);
            }

            public override HttpRequestBase Request
            {
                get { return _request; }
            }
        }

        private class TestHttpRequest : HttpRequestBase
        {
            private readonly NameValueCollection _form;

            public TestHttpRequest(NameValueCollection form)
            {
                _form = form;
            }

            public override NameValueCollection Form
            {
                get { return _form; }
            }
        }
    }
}

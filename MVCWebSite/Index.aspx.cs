using System;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Routing;
namespace MVCWebSite
{
    public partial class WebForm1 : System.Web.UI.Page
    {
        /// <summary>
        /// Runs the MVC pipeline from inside a Web Forms page and then restores the request path.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //This line of code is needed because of the RewritePath method below. 
            string url = Request.Path;
            // Pointing the path at the application root makes the MVC handler route this request
            // as the site's root URL.
            HttpContext.Current.RewritePath(Request.ApplicationPath, false);
            IHttpHandler httpHandler = new MvcHttpHandler();
            httpHandler.ProcessRequest(HttpContext.Current);
            //This line of code is needed because of the RewritePath method above. 
            HttpContext.Current.RewritePath(url, false);
         }
    }
}

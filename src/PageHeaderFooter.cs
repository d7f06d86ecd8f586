/*
 * ASP.NET HTTP module that wraps each response in a fixed page shell. Init hooks BeginRequest to
 * write the doctype, the head with its stylesheet and script includes, the opening body and the
 * header banner. It hooks EndRequest to write the footer and the closing body and html tags.
 * Whatever the handler writes between the two events ends up inside that body.
 */
using System;
using System.Web;

namespace HttpMathSciHandler
{
    public  class PageHeaderFooter:IHttpModule
    {

        public PageHeaderFooter()
        {
    
        }

        public void Init(HttpApplication application)
        {

            // Attach to events
        application.BeginRequest +=new EventHandler(this.Application_BeginRequest );
        application.EndRequest +=new EventHandler (this.Application_EndRequest);
    
        }
        private void Application_BeginRequest(Object source,EventArgs e)
        {
            // The sender of these application events is the HttpApplication, so the cast yields
            // the current request's context.
            HttpApplication application = (HttpApplication )source;
            HttpContext context = application.Context;             
            printHeader(context);
        }
        private void Application_EndRequest(Object source,EventArgs e)
        {
            HttpApplication application = (HttpApplication )source;
            HttpContext context = application.Context;             
            printFooter(context);
        }
        private void printHeader(HttpContext context)
        {
        context.Response.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\"");
    context.Response.Write(" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">");
	context.Response.Write("<html><head>");
	context.Response.Write("<title>Math and Science Faculty Page</title>");
	// Must run between the head tags, because the stylesheet link and the script element belong
	// inside head.
	setIncludeFiles(context);
	context.Response.Write("</head>\n<body>\n");
	context.Response.Write("\n<div id=divHeader>");         
context.Response.Write("<img src=\"mathscience/images/welcome.gif\" alt=\"School logo\"></img>");  
context.Response.Write("</div>\n");
        }
        private void printFooter(HttpContext context)
        {
          context.Response.Write("\n<div id=divFooter>");  
          context.Response.Write("Copyright &#9426; 2006 Riverbend Institute. All rights reserved"); 
          context.Response.Write("</div>\n"); 
	  // Closes the body and html opened by printHeader, so the two methods must stay paired.
	  context.Response.Write("</body></html>");
        }
        private void setIncludeFiles(HttpContext context)
        {
	   context.Response.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"mathscience/css/sc_css.css\"></link>");
	   context.Response.Write("<script LANGUAGE=\"JavaScript\" SRC=\"mathscience/javascript/commons/sc_util.js\"></script>");
        }

        /// <summary>
        /// Nothing to release, since the module holds no resources.
        /// </summary>
        public void Dispose()
        {
        }

    }
}

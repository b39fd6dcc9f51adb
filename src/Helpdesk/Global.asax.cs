/*
 * Wires the application and session lifecycle events of the Web Forms application. The constructor
 * and every handler have empty bodies, so none of these events runs any code here.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;


 

namespace Helpdesk
{
    /// <summary>
    /// Summary description for Global.
    /// </summary>
    public class Global : System.Web.HttpApplication
    {
        public Global()
        {
        }

        protected void Application_Start(Object sender, EventArgs e)
        {
        }

        protected void Session_Start(Object sender, EventArgs e)
        {
    
        }

        protected void Application_BeginRequest(Object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Unhandled errors are neither logged nor redirected here, so they fall to ASP.NET's
        /// default handling and configuration.
        /// </summary>
        protected void Application_Error(Object sender, EventArgs e)
        {

        }

        protected void Session_End(Object sender, EventArgs e)
        {
             
        }

        protected void Application_End(Object sender, EventArgs e)
        {
           
        }
    }
}

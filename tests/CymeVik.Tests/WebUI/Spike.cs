using System;
using System.IO;
using System.Web;
using System.Web.UI;
using CymeVik.Business.Config;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Navigation.Mvc;
using Xunit;
using Xunit.Abstractions;

namespace CymeVik.Tests.WebUI
{
    public class Spike
    {
        private readonly ITestOutputHelper _o;
        public Spike(ITestOutputHelper o) { _o = o; }

        private void Try(string name, Func<string> f)
        {
            try { _o.WriteLine(name + " => " + f()); }
            catch (Exception e) { _o.WriteLine(name + " !! " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        }

        [Fact]
        public void Explore()
        {
            ApplicationContext.RegisterCymeVikSettings(new CymeVikSettings { EncryptParameters = true });
            Try("noctx ToAbsolute", () => VirtualPathUtility.ToAbsolute("~/a/b.aspx"));
            Try("noctx relative", () => new EntityIdPageLink("Subjects/Home.aspx", "~").UrlCreator(3, 9).CreateRelative());
            Try("pageid", () => new EntityIdPageLink("Subjects/Home.aspx", "~").PageId);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(new StringWriter()));
            System.Web.SessionState.SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new System.Web.SessionState.HttpSessionStateContainer("sid1", new System.Web.SessionState.SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, System.Web.SessionState.SessionStateMode.InProc, false));
            Try("ctx ToAbsolute", () => VirtualPathUtility.ToAbsolute("~/a/b.aspx"));
            Try("ctx create", () => new EntityIdPageLink("Subjects/Home.aspx", "~").UrlCreator(3, 9).Create());
            Try("ctx external", () => new EntityIdPageLink("Subjects/Home.aspx", "~").UrlCreator(3, 9).CreateExternal());
            Try("mvc project", () => new ProjectIdMvcPageLink("Project", "Overview").GetUrl(5));
            Try("mvc user", () => new UserIdMvcPageLink("Account", "Edit").GetUrl(5));
            Try("mvc relative", () => new ProjectIdMvcPageLink("Project", "Overview").GetRelativeUrl("Name", "x y"));
            Try("textbox", () => { var sw = new StringWriter(); var t = new CymeVik.Web.UI.Controls.Input.Generic.TextBox { ID = "7", Text = "a<b", Type = typeof(double), Required = true, MaxValue = 5.0 }; t.RenderControl(new HtmlTextWriter(sw)); return sw.ToString(); });
        }
    }
}

using System;
using System.ComponentModel;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12
{
  [
  Category("Component"),
  Description("A helper filter to give only the HtmlOptions supported by the ABCWebKit engine.")
  ]
  public interface IHtmlWebKitOptions {
    [
    Category("Settings"),
    Description("The width of the virtual browser in pixels.")
    ]
    int BrowserWidth{get;set;}
        
    [
    Category("Settings"),
    Description("Whether hyperlinks should be live.")
    ]
    bool AddLinks{get;set;}
    
    [
    Category("Settings"),
    Description("The CSS media to use.")
    ]
    MediaType Media{get;set;}
    
    [
    Category("Settings"),
    Description("Whether to enable JavaScript and VBScript.")
    ]
    bool UseScript{get;set;}

    [
    Category("Settings"),
    Description("Whether to hide background graphics on a page.")
    ]
    bool HideBackground{get;set;}
    
    [
    Category("Settings"),
    Description("The maximum amount of time allowed for obtaining a page (ms).")
    ]
    int Timeout{get;set;}
    
    [
    Category("Settings"),
    Description("The number of times a page should be retried if unavailable or invalid.")
    ]
    int RetryCount{get;set;}

    [
    Category("Settings"),
    Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")
    ]
    int RepaintTimeout{get;set;}

    [
    Category("Settings"),
    Description("A script to be run after the page is loaded.")
    ]
    string OnLoadScript{get;set;}

    [
	  Category("Operation"),
	  Description("Convert external links to internal links wherever possible.")
	  ]
    void LinkPages();

    [
	  Category("Operation"),
	  Description("Retrieves the HTTP status code.")
	  ]
    int GetHttpStatusCode(int id);
    
    [
    Category("Settings"),
    Description("The options for new worker processes.")
    ]
    XHtmlProcessOptions ProcessOptions{get;}
    
    [
    Category("Operation"),
    Description("Terminates the threads or processes for the HTML Engine.")
    ]
    int EndTasks(TaskState condition);

    [
    Category("Settings"),
    Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")
    ]
    XHtmlFireShield FireShield{get;}

  }
}

/*
 * Shows a preview of an invoice email inside a window. The values passed to the constructor are
 * stored in fields. When the browser control loads, those fields are spliced into a fixed HTML
 * email template, and the browser renders that markup. When rendering finishes, the browser is
 * resized to the page's content height and the document's scrollbars are switched off, so the
 * preview reads as one block instead of a scrolling frame.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;



namespace WpfQBMailEdit
{
  public partial class InvPreview : Window
  {
    /// <summary>
    /// Free text for the message body, written with Windows CRLF line breaks. It is turned into
    /// HTML line breaks when the template is built.
    /// </summary>
    private string previewContent;

    private string invoiceNumber;

    /// <summary>
    /// Inserted after a literal dollar sign, so callers pass the number without a currency symbol.
    /// For example, "125.00" displays as $125.00.
    /// </summary>
    private string amountDue;

    private bool isEInvoice;

    private string dueDate;

    private string companyName;


    /// <summary>
    /// Only builds the window. No preview values are stored, so the template fields stay at their
    /// defaults.
    /// </summary>
    public InvPreview()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Stores every preview value before the window loads, because wbMain_Loaded reads these fields
    /// when it assembles the HTML.
    /// </summary>
    public InvPreview(string previewContent, string invoiceNumber, string amountDue, string dueDate, string companyName)
    {
      this.previewContent = previewContent;
      this.invoiceNumber = invoiceNumber;
      this.amountDue = amountDue;
      this.dueDate = dueDate;
      this.companyName = companyName;
      this.InitializeComponent();
    }

    /// <summary>
    /// Builds the complete email page as one string and hands it to the browser. No file or URL is
    /// involved.
    /// </summary>
    private void wbMain_Loaded(object sender, RoutedEventArgs e)
    {
      // Four fields are concatenated into the template. companyName goes in the header bar,
      // invoiceNumber under the "Invoice" title, amountDue next to "Amount Due:", and
      // previewContent in the comments block. Only the exact pair "\r\n" is replaced with <br/>,
      // so "Hi\r\nThanks" renders on two lines while a lone "\n" stays unbroken. The values are
      // inserted as raw text into the markup. The "View & Pay Invoice" button is an anchor without
      // an href, so it looks like a button but links nowhere.
      string str = "<!DOCTYPE html><html lang=\"en\"><head><meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\"><title></title></head><body><table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tbody><tr><td align=\"left\" valign=\"top\" bgcolor=\"#FFFFFF\"><table width=\"553\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" class=\"width320\"><tbody><tr><td colspan=\"3\" align=\"left\" valign=\"top\" bgcolor=\"#6e8ba8\"><!--spacer--><table border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tbody><tr><td height=\"7\" style=\"font-size:0px;line-height:0px;\"></td></tr><tr><td width=\"24\"></td><td align=\"left\" style=\"font-family:'Helvetica Neue', Helvetica, Verdana, sans-serif; font-size:18px; color:#FFFFFF; \">" + this.companyName + " &nbsp; </td></tr><tr><td height=\"7\" style=\"font-size:0px;line-height:0px;\"></td></tr></tbody></table><!--spacer--></td></tr><tr><td width=\"2\" bgcolor=\"#c0d0e4\"></td><td class=\"width316\"><!--start invoice top--><table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" class=\"width316\"><tbody><tr><td width=\"549\" bgcolor=\"#e6ecf4\"><!--spacer--><!--spacer--><table width=\"549\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" class=\"width316\"><tbody><tr><td width=\"24\"></td><td align=\"left\" valign=\"top\"><br/><span style=\"font-family:'Helvetica Neue', Helvetica, Verdana, sans-serif; font-size:18px; color:#404040; font-weight:bold; \">Invoice &nbsp; </span><span style=\"font-size:10px;color:#e77b07;font-style:italic;font-family:Helvetica,'Helvetica Neue',Verdana;\"><span style=\"line-height:12px;\"></span><br><span style =\"font-size:14px; color:#6e8ba8; margin:0; font-family:Helvetica, 'Helvetica Neue', Verdana; line-height:16px;\">" + this.invoiceNumber + "</span></span></td><td align=\"right\" valign=\"bottom\"><span style=\"font-family:'Helvetica Neue',Helvetica,Verdana,sans-serif;color:#3e3e3e;font-size:14px;line-height:14px\">Amount Due:&nbsp;</span><span style=\"font-size:30px; margin:0; font-family:'Helvetica Neue', Helvetica, Verdana, sans-serif; color:#3e3e3e;\">$" + this.amountDue + "</span></td><td width=\"24\"></td></tr><tr><td height=\"15\" style=\"font-size:0px;line-height:0px; \"></td></tr></tbody></table><!--spacer--><!--spacer--></td></tr></tbody></table><!--end invoice top--><!--start comments--><table width=\"549\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" class=\"width316\"><tbody><tr><td align=\"left\" valign=\"top\"><table border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tbody><tr><td height=\"4\" style=\"font-size:0px; line-height:0px;\">&nbsp;</td></tr><tr><td height=\"8\" style=\"font-size:0px;line-height:0px;\"></td></tr></tbody></table><table width=\"549\" cellpadding=\"0\" cellspacing=\"0\" border=\"1\" style=\"border:none;border-bottom:solid #e3eaf4 3.0pt\" ><tr><td align=\"left\" valign=\"top\" style=\"border:none;padding-left:22px;padding-right:22px;color:#000;font-family:'Helvetica Neue',Helvetica,Verdana,sans-serif;font-size:14px;line-height:16px;\"><div class=\"mlr22\"><br>" + this.previewContent.Replace("\r\n", "<br/>") + "<br></div><br></br></td></tr></table><!--spacer--><table border =\"0\" cellspacing=\"0\" cellpadding=\"0\"><tbody><tr><td height=\"15\" style=\"font-size:0px;line-height:0px;\"></td></tr></tbody></table><!--spacer--></td></tr></tbody></table><!--end comments--><!--start button--><!--spacer--><br><!--spacer--><div align=\"center\"><table border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tbody><tr height=\"33\" style=\"height:33px\"><td width=\"10\" style=\"width:10px;\"></td><td width=\"160\"  align=\"center\"  bgcolor=\"#1155cc\" style=\"font-family:'Helvetica Neue', Helvetica, Verdana, sans-serif;font-size:14px;color:#ffffff;line-height:16px;\"><!--[if gte mso 9]><v:rect style='width:126px;height:33px;padding:0;margin:0;padding-left:0;margin-left:0;' strokecolor=\"none\" strokeweight=\"1.5pt\"><v:fill type=\"tile\" color=\"#1155cc\" size=\"126px,33px\"/></v:rect><v:shape id=\"theText\" style=\"position:absolute;width:126px;height:33px;top:-6px;left:-9px;padding:0;padding-left:0;margin:0;margin-left:0;\"><table cellspacing=\"0\" cellpadding=\"0\"><tr><td width=\"160\" height=\"33\" align=\"center\" valign=\"middle\"><![endif]--><a style=\"font-family:'Helvetica Neue',Helvetica,Verdana,sans-serif;font-size:14px;line-height:16px;color:#ffffff;text-decoration:none;\"><span style=\"color:#fffff6\">View & Pay Invoice</span></a><!--[if gte mso 9]></td></tr></table></v:shape><![endif]--></td><td width=\"10\" style=\"width:10px;\" ></td></tr><tr><td height=\"32\" style=\"font-size:0px;line-height:0px;\"></td></tr></tbody></table><br></br></div><!--spacer--><!--spacer--><!--end button--></td><td width=\"2\" bgcolor=\"#c0d0e4\"></td></tr><tr><td colspan=\"3\" align=\"right\" bgcolor=\"#1f3246\" style=\"font-family:'Helvetica Neue', Helvetica, Verdana, sans-serif;color:#FFFFFF; font-size:11px; \"><span style=\"display:block\">&nbsp;</span><!--spacer--><table border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tbody><tr><td height=\"8\"></td></tr></tbody></table><!--spacer--></td></tr></tbody></table><table width=\"553\" border=\"0\" cellpadding=\"5\" cellspacing=\"0\" class=\"width320\"><tbody><tr><td align=\"left\"><span style=\"font-size:11px;color:#6a6a6a;font-family:'Helvetica Neue', Helvetica, arial, sans-serif; margin-left:0px;\"> &nbsp;</td></tr><tr><td align=\"left\"><span style=\"font-size:11px;color:#6a6a6a;font-family:'Helvetica Neue', Helvetica, arial, sans-serif; margin-left:0px;\">  &nbsp;<a href=\"https://security.vendor.example/privacy/\" style=\"font-size:11px;color:#365ebf;\"></a> <a href=\"https://connect.vendor.example/html/TermsOfService.html\" style=\"font-size:11px;color:#365ebf;\"></a></span></td></tr></tbody></table></td></tr></tbody></table></body></html>";
      // NavigateToString renders the markup in memory and raises the browser's load-completed
      // notification when it is done, which webPage_LoadCompleted handles.
      this.wbMain.NavigateToString(str);
    }

    /// <summary>
    /// Runs after the document has been laid out, which is when the body's scrollHeight reflects
    /// the full rendered content.
    /// </summary>
    private void webPage_LoadCompleted(object sender, NavigationEventArgs e)
    {
      // The browser is made 50 units shorter than the body's scroll height. A scrollHeight of 900
      // gives a Height of 850. The dynamic access resolves body.scrollHeight at runtime on the COM
      // document object. The next statement casts the same document to mshtml.IHTMLDocument2. The
      // body's parentElement is the page's root html element, and setting its overflow to hidden
      // removes the document's own scrollbars.
      this.wbMain.Height = (double) (((dynamic) this.wbMain.Document).body.scrollHeight - 50);
      ((mshtml.IHTMLDocument2) this.wbMain.Document).body.parentElement.style.overflow = "hidden";
    }
  }
}

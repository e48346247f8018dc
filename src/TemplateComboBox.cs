/*
 * Holds one email template entry: name, display name, subject and body text.
 */
namespace WpfQBMailEdit
{
    public class TemplateComboBox
    {
        public string TemplateName { get; set; }
        public string TemplateDisplayName { get; set; }
        public string Subject { get; set; }
        public string BodyText { get; set; }
    }
}

/*
 * A multi-line text box that, at pre-render, registers a startup script turning itself into an
 * editAreaLoader code editor in the browser. The editor is configured from the language, toolbar
 * and toggle properties and the current UI culture. A second handler copies the editor's content
 * back into the underlying textarea before a postback, so the server reads what was edited.
 */
using System;
using System.Threading;
using System.Web.UI;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
    public class CodeTextArea : TextArea
    {
        private bool _allowToggle = true;
        private string _codeLanguage = "stx-js";
        private string _toolbarOptions = "search, go_to_line, |, undo, redo, |, select_font,|, highlight, reset_highlight, word_wrap";
        
        public bool AllowToggle
        {
            get { return _allowToggle; }
            set { _allowToggle = value; }
        }

        public string CodeLanguage
        {
            get { return _codeLanguage; }
            set { _codeLanguage = value; }
        }

        public string ToolbarOptions
        {
            get { return _toolbarOptions; }
            set { _toolbarOptions = value; }
        }

        /// <summary>
        /// Takes the UI culture's name up to the first hyphen, lowercased, so 'en-US' gives 'en'.
        /// AllowToggle is lowercased so it forms a JavaScript true or false literal, and the
        /// doubled braces in the format string stand for literal braces.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            
            // edit area expects lowercase language identifiers (e.g. 'en', 'ur')
            string uiLang = Thread.CurrentThread.CurrentUICulture.Name.Split("-".ToCharArray())[0].ToLower();

			// Note: any complex JavaScript with our application cannot be used since this fails during an UpdatePanel update.
			string script = string.Format(@"
					$(document).one('pageLoad', function() {{
						editAreaLoader.init({{ 
							id: '{0}',  language: '{1}', syntax: '{2}', toolbar: '{3}', 
							allow_toggle: {4}, start_highlight: true, allow_resize: 'both', 
							word_wrap: true, replace_tab_by_spaces: false
						}});
						if (typeof($.dirtyState) != 'undefined') $.dirtyState.forceDirty();
					}});
					$(document).one('prePostBack', function() {{
						$('#{0}').val(editAreaLoader.getValue('{0}'));
					}});
		        ", ClientID, uiLang, CodeLanguage, ToolbarOptions, AllowToggle.ToString().ToLower());
            
            // Keying the registration by ClientID gives each instance its own script, and the
            // trailing true wraps it in script tags.
            ScriptManager.RegisterStartupScript(this, GetType(), "CodeTextArea" + ClientID, script, true);
        }
    }
}

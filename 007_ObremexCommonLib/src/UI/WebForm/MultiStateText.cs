/*
 * A text field that shows as either an editable TextBox or a read-only Label, depending on
 * CurrentState. Both child controls are added during Init. The state is kept in ViewState, and its
 * setter flips which child is visible. Writing Text updates both children, so switching state
 * later still shows the same value. Reading Text returns the value from whichever child matches
 * the current state.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace Obremex.CommonLib.UI.WebForm
{
    [DefaultProperty("Type")]
    [ToolboxData("<{0}:MultiStateText runat=server></{0}:MultiStateText>")]
    public class MultiStateText:Control
    {
        protected TextBox txtText = new TextBox();
        protected Label lblText = new Label();
        

        public MultiStateText()
        {
            // Hides the label at construction to match the Edit default that CurrentState reports
            // when ViewState holds nothing.
            this.lblText.Visible = false;
        }

        protected override void OnInit(EventArgs e)
        {
            // Children are added before the base Init runs, so they exist when that stage
            // continues and before any later access to Text.
            initUI();
            base.OnInit(e);
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        public void initUI()
        {
            this.Controls.Add(txtText);
            this.Controls.Add(lblText);
        }

        /// <summary>
        /// 当前状态
        /// </summary>
        [Category("State"), Description("状态")]
        public State CurrentState
        {
            get 
            {
                // If no state has been stored yet, for example on a first request, the control
                // counts as being in Edit.
                if (ViewState["CurrentState"] != null)
                {
                    return (State)ViewState["CurrentState"];
                }
                else
                {
                    return State.Edit;
                }
                
            }
            set
            {
                // The state is saved in ViewState first, so the getter reports it even though
                // visibility is only changed here.
                ViewState["CurrentState"] = value;
                switch (value)
                {
                    case State.Show:
                        this.lblText.Visible = true;
                        this.txtText.Visible = false;
                    break;
                    case State.Edit:
                        this.lblText.Visible = false;
                        this.txtText.Visible = true;
                    break;
                    default:
                        // This is reached only by an enum value cast from an integer outside Show
                        // and Edit.
                        throw new Exception("未找到对应的状态关联。");
                }
                
            }
        }

        /// <summary>
        /// 文本
        /// </summary>
        [Category("Text"), Description("文本")]
        public string Text
        {
            get
            {
                string text = "";
                // In Edit the TextBox may hold user input posted back, so it can differ from the
                // label, which keeps the last value assigned.
                switch (CurrentState)
                {
                    case State.Show:
                        text = this.lblText.Text;
                        break;
                    case State.Edit:
                        text = this.txtText.Text;
                        break;
                    default:
                        throw new Exception("未找到对应的状态关联。");
                }
                return text;
            }
            set
            {
                // Both children get the same value, so a later state switch displays it without
                // copying.
                this.lblText.Text = value;
                this.txtText.Text = value;
            }

        }


        /// <summary>
        /// 显示样式
        /// </summary>
        public enum State
        {
            Show,
            Edit
        }
    }
}

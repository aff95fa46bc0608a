/*
 * Dialog that collects a source and a target name for renaming a table or a column. The caller
 * sets dbobjecttype before showing it, and the Load handler reads that value to choose the
 * caption, the find label and both hint lines. OK checks that both boxes hold non-blank text,
 * hands the trimmed pair to the ppforvs instance given to the constructor, then closes with
 * DialogResult.OK. Cancel closes through the DialogResult.Cancel set in the designer and never
 * touches that instance.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace GuduSoft.ppforvs
{
    public partial class FrmRenameDBObject : Form
    {
        ppforvs cn;
        /// <summary>
        /// Public so the caller can pick table or column mode before the form loads. Changing it
        /// after Load leaves the labels as they were, while the blank-field messages follow the new
        /// value.
        /// </summary>
        public int dbobjecttype = ppforvs.dbobjecttype_table;
        private string renameTableCaption = "Rename table";
        private string renameColumnCaption = "Rename column";
        private string table_to_find = "Table to find:";
        private string column_to_find = "Column to find:";
        private string source_table_hint = "Enter source table like this: tablename or schema.table";
        private string target_table_hint = "Enter target table like this: tablename or schema.table";
        private string source_column_hint = "schema.tablename.column or tablename.column";
        private string target_column_hint = "Enter target column like this: column";

        private string source_table_empty = "Source table name can not be empty!";
        private string source_column_empty = "Source column name can not be empty!";
        private string target_table_empty = "Target table name can not be empty!";
        private string target_column_empty = "Target column name can not be empty!";

        /// <summary>
        /// Field codes passed to getemptymsg to say which box was blank.
        /// </summary>
        private static int input_location_textsource = 1;
        private static int input_location_texttarget = 2;
        
        public FrmRenameDBObject(ppforvs c)
        {
            cn = c;
            InitializeComponent();
        }

        private void FrmRenameDBObject_Load(object sender, EventArgs e)
        {
            // Any other value leaves the designer placeholder texts and the "Form1" caption in
            // place.
            if (dbobjecttype == ppforvs.dbobjecttype_table)
            {
                this.Text = renameTableCaption;
                this.labelSource.Text = table_to_find;
                this.labelHintSource.Text = source_table_hint;
                this.labelHintTarget.Text = target_table_hint;
            }
            else if ( dbobjecttype == ppforvs.dbobjecttype_column)
            {
                this.Text = renameColumnCaption;
                this.labelSource.Text = column_to_find;
                this.labelHintSource.Text = source_column_hint;
                this.labelHintTarget.Text = target_column_hint;
            }

            textSource.Select();
        }

        /// <summary>
        /// Picks the blank-field message from the mode and the field code. An unknown mode or code
        /// falls through to the source-table message.
        /// </summary>
        private string getemptymsg(int where)
        {
            if (dbobjecttype == ppforvs.dbobjecttype_table)
            {
                if (where == input_location_textsource)
                {
                    return source_table_empty;
                }
                else if (where == input_location_texttarget)
                {
                    return target_table_empty;
                }
            }
            else if (dbobjecttype == ppforvs.dbobjecttype_column)
            {
                if (where == input_location_textsource)
                {
                    return source_column_empty;
                }
                else if (where == input_location_texttarget)
                {
                    return target_column_empty;
                }
            }

            return source_table_empty;
        }
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Whitespace-only text counts as blank, and the dialog stays open with focus back on
            // that box. The source box is checked first, so when both are blank only the source
            // message shows.
            if (textSource.Text.Trim().Length == 0)
            {
                MessageBox.Show( getemptymsg( input_location_textsource ));
                textSource.Select();
                return;
            }
            if (textTarget.Text.Trim().Length == 0)
            {
                MessageBox.Show( getemptymsg( input_location_texttarget ));
                textTarget.Select();
                return;
            }

            // The trimmed pair is handed over before DialogResult is set, so it is already stored
            // when the caller sees OK.
            cn.setRenameDBObject( textSource.Text.Trim() , textTarget.Text.Trim() );
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}

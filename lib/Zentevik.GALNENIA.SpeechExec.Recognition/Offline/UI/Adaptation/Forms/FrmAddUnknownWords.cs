/*
 * Shows the rows of the unknown-words table in a grid with a leading Add check box column, and
 * ticks every row once binding completes. The written form is read-only; the other bound columns
 * stay editable. OK and Cancel only set the dialog result. After the dialog closes, the caller
 * reads SelectedUnknownWords, which commits any pending edit and returns the table rows whose Add
 * cell is ticked, carrying whatever the user typed into them.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Recognition.Data;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Offline.UI.Adaptation.Forms
{
    /// <summary>
    /// Lists the words of the finished document that the Dragon profile does not know: the user ticks the ones to add to the
    /// vocabulary and may give each a spoken form.
    /// </summary>
    public class FrmAddUnknownWords : Form
    {
        private readonly DSUnknownWords _unknownWords;
        private readonly DataGridView _grid = new DataGridView();
        /// <summary>
        /// This column is added before the grid is bound, so it is column 0, the index that
        /// SelectedUnknownWords and the binding handler read.
        /// </summary>
        private readonly DataGridViewCheckBoxColumn _add = new DataGridViewCheckBoxColumn();

        public FrmAddUnknownWords(DSUnknownWords unknownWords)
        {
            _unknownWords = unknownWords;
            Text = "Add words to the vocabulary";
            ClientSize = new System.Drawing.Size(420, 300);
            StartPosition = FormStartPosition.CenterParent;

            _add.HeaderText = "Add";
            _add.Width = 40;
            _grid.Columns.Add(_add);
            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.DataSource = unknownWords.UnknownWords;
            _grid.DataBindingComplete += (s, e) =>
            {
                // This runs after every rebinding, so each rebinding ticks all rows again.
                _grid.Columns["WrittenForm"].ReadOnly = true;
                foreach (DataGridViewRow row in _grid.Rows)
                    row.Cells[0].Value = true;
            };

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(_grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The ticked words, with the spoken forms given.</summary>
        public DSUnknownWords.UnknownWordsRow[] SelectedUnknownWords
        {
            get
            {
                // Without this, a tick the user has just clicked but not yet committed would be
                // missed.
                _grid.EndEdit();
                var selected = new List<DSUnknownWords.UnknownWordsRow>();
                for (int i = 0; i < _grid.Rows.Count; i++)
                {
                    // An unset (null) or false cell does not equal true, so that row is left out.
                    // The grid row index is used as the table row index, which holds only while
                    // the grid shows the rows in table order.
                    if (true.Equals(_grid.Rows[i].Cells[0].Value))
                        selected.Add((DSUnknownWords.UnknownWordsRow)_unknownWords.UnknownWords.Rows[i]);
                }
                return selected.ToArray();
            }
        }
    }
}

/*
 * Text box that holds a decimal value and keeps its text in the N number format. It uses the
 * Hungarian culture with '.' for grouping, ',' for decimals and no currency symbol. Values are
 * written through ApplyValue, which clamps them to the minimum and maximum and rewrites Text;
 * ParseText reads the text back into a number. Key handlers edit Text directly or through
 * ReplaceSelection. OnTextChanged then reformats the edited text unless the updating flag shows
 * the change came from the control itself. After each rewrite the caret is moved by the change in
 * length or in group separators.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

 [ToolboxItem(true), DesignTimeVisible(true)]
 public sealed class CurrencyTextBox : TextBox
 {
  /// <summary>
  /// Set while the control rewrites its own text, so OnTextChanged does not start a second
  /// reformat.
  /// </summary>
  private bool updating;
  /// <summary>
  /// The bounds default to thirteen nines either way, and SetMaximumText and SetMinimumText never
  /// let them go past these.
  /// </summary>
  private decimal maximum = new decimal(9999999999999L);
  private decimal minimum = new decimal(-9999999999999L);
  private NumberFormatInfo numberFormat;
  /// <summary>
  /// Holds the last value applied. ApplyValue returns early when asked for this same value, so
  /// Reformat first sets it to decimal.MaxValue to force a rewrite.
  /// </summary>
  private decimal currentValue;
  private bool allowNegative = true;
  private IContainer components;
  public CurrencyTextBox()
  {
   this.InitializeComponent();
   base.TextAlign = HorizontalAlignment.Right;
   // A newly built CultureInfo gives a writable NumberFormat, so the separators below can be
   // changed. The Currency and Number settings are kept in step because text is formatted with N
   // while the getters read the Currency fields.
   this.numberFormat = new CultureInfo("hu-HU").NumberFormat;
   this.numberFormat.CurrencyDecimalSeparator = ",";
   this.numberFormat.CurrencyGroupSeparator = ".";
   this.numberFormat.CurrencyNegativePattern = 1;
   this.numberFormat.CurrencySymbol = string.Empty;
   this.numberFormat.NumberDecimalSeparator = ",";
   this.numberFormat.NumberGroupSeparator = ".";
   // currentValue already starts at zero, so this call returns early; Reformat then forces the
   // empty text to be written as a formatted zero.
   this.ApplyValue(decimal.Zero);
   this.Reformat();
  }
  public string GetDecimalSeparator()
  {
   return this.numberFormat.CurrencyDecimalSeparator;
  }
  public void SetDecimalSeparator(string value)
  {
   this.numberFormat.CurrencyDecimalSeparator = value;
   this.numberFormat.NumberDecimalSeparator = value;
  }
  [DefaultValue(""), Browsable(false)]
  public string CurrencySymbol
  {
   get
   {
    return this.numberFormat.CurrencySymbol;
   }
   set
   {
    this.numberFormat.CurrencySymbol = value;
   }
  }
  public int GetDecimalDigits()
  {
   return this.numberFormat.CurrencyDecimalDigits;
  }
  public void SetDecimalDigits(int value)
  {
   // Both digit counts change together, and Reformat rewrites the text at once with the new number
   // of decimals.
   this.numberFormat.CurrencyDecimalDigits = value;
   this.numberFormat.NumberDecimalDigits = value;
   this.Reformat();
  }
  public string GetGroupSeparator()
  {
   return this.numberFormat.CurrencyGroupSeparator;
  }
  public void SetGroupSeparator(string value)
  {
   this.numberFormat.CurrencyGroupSeparator = value;
   this.numberFormat.NumberGroupSeparator = value;
  }
  public string GetMaximumText()
  {
   return this.maximum.ToString();
  }
  public void SetMaximumText(string value)
  {
   // TryParse here uses the current thread culture, not numberFormat. On failure it leaves the
   // field at zero, which is then replaced by the cap, so unparsable text and values above the cap
   // both give the cap.
   if (!decimal.TryParse(value, out this.maximum) || this.maximum > new decimal(9999999999999L))
   {
    this.maximum = new decimal(9999999999999L);
   }
  }
  public string GetMinimumText()
  {
   return this.minimum.ToString();
  }
  public void SetMinimumText(string value)
  {
   if (!decimal.TryParse(value, out this.minimum) || this.minimum < new decimal(-9999999999999L))
   {
    this.minimum = new decimal(-9999999999999L);
   }
  }
  private int GetDecimalPosition()
  {
   // Gives the caret index just after the decimal separator: for '1.234,56' with two digits, 8 - 2
   // = 6.
   return this.Text.Length - this.GetDecimalDigits();
  }
  public decimal ParseText()
  {
   decimal result = decimal.Zero;
   try
   {
    if (base.Text.Trim().Length > 0)
    {
     // Number-style parsing accepts group separators, so '1.234,56' gives 1234.56. Blank text
     // gives zero, and so does any parse failure through the catch.
     result = Convert.ToDecimal(base.Text.Trim(), this.numberFormat);
     if (result > this.maximum)
     {
      result = this.maximum;
     }
    }
   }
   catch (Exception)
   {
    result = decimal.Zero;
   }
   return result;
  }
  public void ApplyValue(decimal value)
  {
   // Negatives become zero before the equality check, so a negative request on a box already at
   // zero changes nothing.
   if (!this.allowNegative && value < decimal.Zero)
   {
    value = decimal.Zero;
   }
   if (this.currentValue == value)
   {
    return;
   }
   if (value > this.maximum)
   {
    this.currentValue = this.maximum;
   }
   else if (value < this.minimum)
   {
    this.currentValue = this.minimum;
   }
   else
   {
    this.currentValue = value;
   }
   // The caret is shifted by the change in text length so it keeps its distance from the end:
   // '999,00' with the caret at 3 becomes '1.000,00' with the caret at 5, still just before the
   // comma.
   int selectionStart = this.SelectionStart;
   int length = this.Text.Length;
   try
   {
    string text = this.currentValue.ToString("N", this.numberFormat);
    // updating is raised only around the assignment, so OnTextChanged skips its own reformat.
    this.updating = true;
    this.Text = text;
    this.updating = false;
   }
   catch (Exception)
   {
    this.Text = string.Empty;
   }
   length = this.Text.Length - length;
   selectionStart += length;
   this.SelectionStart = ((selectionStart > 0) ? selectionStart : 0);
  }
  public decimal GetValue()
  {
   return this.ParseText();
  }
  public void SetValue(decimal value)
  {
   this.ApplyValue(value);
  }
  public bool GetAllowNegative()
  {
   return this.allowNegative;
  }
  public void SetAllowNegative(bool value)
  {
   this.allowNegative = value;
  }
  private void DeleteBackward()
  {
   int selectionStart = this.SelectionStart;
   if (selectionStart > 0)
   {
    // With the caret just after the separator, nothing is removed and the caret only steps left
    // over the separator.
    if (selectionStart != this.GetDecimalPosition())
    {
     string text = this.Text;
     text = text.Remove(selectionStart - 1, 1);
     // Setting Text runs OnTextChanged, whose reformat can also drop a group separator, and the
     // caret is pulled back by that extra shrink. For example, '1.234,56' with the caret at 5
     // loses the '4'; the reformat gives '123,56', so the caret ends at 3, after the '3'. A result
     // of zero is left unformatted, as edited.
     this.Text = text;
     if (text.Length > this.Text.Length && selectionStart > text.Length - this.Text.Length)
     {
      selectionStart -= text.Length - this.Text.Length;
     }
    }
    this.SelectionStart = selectionStart - 1;
   }
  }
  private void DeleteForward()
  {
   int selectionStart = this.SelectionStart;
   if (selectionStart < this.Text.Length)
   {
    // A caret just before the separator steps over it instead of deleting it.
    if (selectionStart != this.GetDecimalPosition() - 1)
    {
     string text = this.Text;
     text = text.Remove(selectionStart, 1);
     this.Text = text;
     // The caret moves back by whatever the reformat removed beyond the deleted character:
     // '1.234,56' with the caret at 2 loses the '2', the reformat gives '134,56', and the caret
     // ends at 1.
     int position = selectionStart - (text.Length - this.Text.Length);
     this.SelectionStart = ((position >= 0) ? position : selectionStart);
     return;
    }
    this.SelectionStart = selectionStart + 1;
   }
  }
  private void ReplaceSelection(string value, int start, int length)
  {
   string text = this.Text.Substring(0, start);
   // Counts the group-separator pieces before the edit point; the same count is taken after the
   // rewrite to place the caret.
   int partsBefore = text.Split(new string[]
   {
    this.numberFormat.NumberGroupSeparator
   }, StringSplitOptions.None).Length;
   // If the replaced span held the decimal separator, it is added back after the inserted text so
   // the fraction digits stay behind it.
   bool hadSeparator = this.Text.Substring(start, length).Contains(this.numberFormat.NumberDecimalSeparator);
   string newText = this.Text;
   newText = newText.Remove(start, length);
   if (hadSeparator)
   {
    value += this.numberFormat.NumberDecimalSeparator;
   }
   newText = newText.Insert(start, value);
   try
   {
    // New text that cannot be parsed resets the value to zero.
    this.ApplyValue(Convert.ToDecimal(newText, this.numberFormat));
   }
   catch
   {
    this.ApplyValue(decimal.Zero);
   }
   int end = start + 1 > this.Text.Length ? this.Text.Length : (start + 1);
   text = (string.IsNullOrEmpty(this.Text) ? this.Text : this.Text.Substring(0, end));
   int partsAfter = text.Split(new string[]
   {
    this.numberFormat.NumberGroupSeparator
   }, StringSplitOptions.None).Length;
   // The caret lands after the inserted character, shifted by the group separators gained or lost
   // before it. Typing '1' at caret 0 in '999,00' gives '1.999,00'; both counts are 1, so the
   // caret ends at 1.
   int position = start + 1 - (partsBefore - partsAfter);
   this.SelectionStart = position;
  }
  private void InsertText(string value)
  {
   this.ReplaceSelection(value, base.SelectionStart, base.SelectionLength);
  }
  private void Reformat()
  {
   this.updating = true;
   decimal value = this.ParseText();
   // MaxValue serves as a sentinel that defeats ApplyValue's equality check, so the current text
   // is always rewritten.
   this.currentValue = decimal.MaxValue;
   this.ApplyValue(value);
   this.updating = false;
  }
  private void ReformatIfNonZero()
  {
   this.updating = true;
   decimal value = this.ParseText();
   // Zero is not reformatted, so text that the user cleared or reduced to zero stays as typed
   // while editing.
   if (value != decimal.Zero)
   {
    this.currentValue = decimal.MaxValue;
    this.ApplyValue(value);
   }
   this.updating = false;
  }
  private void PasteFromClipboard()
  {
   string text = Clipboard.GetText();
   decimal value = decimal.Zero;
   // Pasted text replaces the whole value instead of being inserted at the caret; text that does
   // not parse is ignored.
   if (decimal.TryParse(text, NumberStyles.Number, this.numberFormat, out value))
   {
    this.ApplyValue(value);
   }
  }
  protected override void OnTextChanged(EventArgs e)
  {
   // Only changes the control did not make itself, such as default TextBox typing, are reformatted
   // here.
   if (!this.updating)
   {
    this.ReformatIfNonZero();
   }
   base.OnTextChanged(e);
  }
  protected override void OnKeyPress(KeyPressEventArgs e)
  {
   if (this.ReadOnly)
   {
    return;
   }
   // Digits and a permitted minus are the only characters let through. Every other key char is
   // swallowed in the last branch, including control characters such as Backspace, and those keys
   // are handled in OnKeyDown.
   if (char.IsDigit(e.KeyChar))
   {
    if (this.GetDecimalDigits() == 0)
    {
     if (this.Text == "0")
     {
      this.Text = e.KeyChar.ToString();
      this.SelectionStart = this.Text.Length;
      e.Handled = true;
      return;
     }
    }
    // When there is a selection or there are no decimal places, the digit goes through
    // ReplaceSelection and default insertion is suppressed.
    if (this.SelectionLength > 0 || this.GetDecimalDigits() == 0)
    {
     this.InsertText(e.KeyChar.ToString());
     e.Handled = true;
     return;
    }
    // The caret is after the decimal separator here. At the end nothing is typed; otherwise the
    // next digit is selected so default handling overwrites it, and '12,50' with the caret at 3
    // becomes '12,70' after typing 7.
    if (this.SelectionStart > this.Text.Length - this.GetDecimalDigits() - 1)
    {
     if (this.SelectionStart == this.Text.Length)
     {
      e.Handled = true;
      return;
     }
     this.SelectionLength = 1;
     return;
    }
    else
    {
     // IndexOf gives -1 when there is no minus, so this blocks only digits typed at or before an
     // existing minus sign.
     int minusIndex = this.Text.IndexOf('-');
     if (this.SelectionStart <= minusIndex)
     {
      e.Handled = true;
      return;
     }
     // The leading zero of a zero value is selected so the typed digit replaces it instead of
     // going in front of it.
     if (this.SelectionStart == 0 && this.ParseText() == decimal.Zero)
     {
      if (this.Text[0] == '0')
      {
       this.SelectionLength = 1;
       return;
      }
     }
    }
   }
   else if (e.KeyChar == '-' && this.allowNegative)
   {
    if (this.SelectionStart == 0)
    {
     // A leading minus already present swallows a second one. When the text starts with a digit
     // and something is selected, the selection is widened up to the separator index so the minus
     // replaces the whole integer part.
     if (this.Text.Length > 0 && !char.IsDigit(this.Text[0]))
     {
      if (this.Text[0] == '-')
      {
       e.Handled = true;
      }
     }
     else if (this.SelectionLength > 0)
     {
      this.SelectionLength = this.Text.Length - this.GetDecimalDigits() - 1;
     }
    }
    else if (this.SelectionStart == 1 && this.ParseText() == decimal.Zero)
    {
     this.SelectionStart = 0;
     this.SelectionLength = 1;
    }
    else
    {
     e.Handled = true;
    }
   }
   else
   {
    e.Handled = true;
   }
  }
  protected override void OnKeyDown(KeyEventArgs e)
  {
   if (this.ReadOnly)
   {
    return;
   }
   if (e.Alt)
   {
    return;
   }
   Keys keyCode;
   // Copy puts the selected text on the clipboard, and paste with Ctrl+V or Shift+Insert replaces
   // the whole value.
   if (e.Control)
   {
    keyCode = e.KeyCode;
    switch (keyCode)
    {
    case Keys.C:
    case Keys.Insert:
     if (!string.IsNullOrEmpty(this.SelectedText))
     {
      Clipboard.SetText(this.SelectedText);
     }
     return;
    case Keys.V:
     this.PasteFromClipboard();
     e.Handled = true;
     return;
    }
   }
   else if (e.Shift)
   {
    keyCode = e.KeyCode;
    if (keyCode == Keys.Insert)
    {
     this.PasteFromClipboard();
     e.Handled = true;
     return;
    }
   }
   else
   {
    keyCode = e.KeyCode;
    // Keys up to Down include Left, Right, Home and End. Of these, only Backspace, Up and Down are
    // handled; the rest keep their default caret movement.
    if (keyCode <= Keys.Down)
    {
     if (keyCode != Keys.Back)
     {
      if (keyCode != Keys.Up)
      {
       if (keyCode == Keys.Down)
       {
        // Up and Down step the value by one, and ApplyValue clamps the result.
        this.ApplyValue(this.ParseText() - 1);
        e.Handled = true;
       }
      }
      else
      {
       this.ApplyValue(this.ParseText() + 1);
       e.Handled = true;
      }
     }
     else
     {
      // With one character or none left, the value is set to one and then to zero, so ApplyValue's
      // equality check cannot skip the rewrite. The formatted zero is then selected.
      if (this.Text.Length <= 1)
      {
       this.ApplyValue(decimal.One);
       this.ApplyValue(decimal.Zero);
       this.SelectionStart = 0;
       this.SelectionLength = this.Text.Length;
      }
      else if (this.SelectionLength > 0)
      {
       this.InsertText(string.Empty);
      }
      else
      {
       this.DeleteBackward();
      }
      e.Handled = true;
     }
     return;
    }
    // For keys above Down, only Delete and the period keys are handled. The period and numeric-pad
    // decimal keys only move the caret to just after the decimal separator.
    if (keyCode != Keys.Delete)
    {
     if (keyCode == Keys.OemPeriod || keyCode == Keys.Decimal)
     {
      this.SelectionStart = ((this.GetDecimalPosition() > 0) ? this.GetDecimalPosition() : 0);
     }
     return;
    }
    // Delete mirrors Backspace but removes forward.
    if (this.Text.Length <= 1)
    {
     this.ApplyValue(decimal.One);
     this.ApplyValue(decimal.Zero);
     this.SelectionStart = 0;
     this.SelectionLength = this.Text.Length;
    }
    else if (this.SelectionLength > 0)
    {
     this.InsertText(string.Empty);
    }
    else
    {
     this.DeleteForward();
    }
    e.Handled = true;
   }
  }
  private void OnSelectAllRequested(object sender, EventArgs e)
  {
   this.SelectAll();
  }
  private void OnReformatRequested(object sender, EventArgs e)
  {
   this.Reformat();
  }
  protected override void OnDoubleClick(EventArgs e)
  {
   base.OnDoubleClick(e);
   this.SelectionStart = 0;
   this.SelectionLength = this.Text.Length;
  }
  protected override void Dispose(bool disposing)
  {
   if (disposing && this.components != null)
   {
    this.components.Dispose();
   }
   base.Dispose(disposing);
  }
  private void InitializeComponent()
  {
   base.SuspendLayout();
   base.ResumeLayout(false);
  }
  protected override void OnEnter(EventArgs e)
  {
   base.OnEnter(e);
   this.SelectionStart = 0;
   this.SelectionLength = this.Text.Length;
  }
  protected override void OnMouseUp(MouseEventArgs mevent)
  {
   // Entering, double-clicking and releasing the mouse all select the whole text, so a click does
   // not leave the caret where it was pressed.
   base.OnMouseUp(mevent);
   this.SelectionStart = 0;
   this.SelectionLength = this.Text.Length;
  }
 }

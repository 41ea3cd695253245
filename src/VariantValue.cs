/*
 * Holds one typed value as a tagged union. A kind tag from EncryptedStreamWriter.FieldType decides
 * which backing field is meaningful, and a single decimal backs the integer, long, decimal and
 * boolean kinds. Setters and the static From factories set the tag and the value together. Getters
 * return the stored value only for compatible kinds, and otherwise zero, false, an empty string,
 * an empty array or a default. ToSqlLiteral uses the tag to choose how the value is written as
 * literal text.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

public sealed class VariantValue
{
    #region "Private fields"

    /// <summary>
    /// A new instance starts as Null, so every getter returns its default until a setter runs.
    /// </summary>
    private EncryptedStreamWriter.FieldType _fieldType = EncryptedStreamWriter.FieldType.Null;
    private decimal _aliasedNumberValue;
    private string _aliasedStringValue;
    private DateTime _aliasedDateValue;
    private TimeSpan _aliasedTimeSpanValue;
    private byte[] _aliasedImageValue;

    #endregion

    public VariantValue() { }

    /// <summary>
    /// Only the tag is reset. The old values stay in the fields but can't be read, because no
    /// getter matches the Null kind.
    /// </summary>
    public void Reset() => this._fieldType = EncryptedStreamWriter.FieldType.Null;

    public EncryptedStreamWriter.FieldType GetKind() => this._fieldType;

    /// <summary>
    /// Casting decimal to int truncates toward zero, so a stored 2.7m gives 2. A value outside the
    /// int range throws OverflowException, which the catch turns into 0, so 3000000000m read as an
    /// int gives 0.
    /// </summary>
    public int GetInt()
    {
        try
        {
            switch (this._fieldType)
            {
                case EncryptedStreamWriter.FieldType.Integer:
                case EncryptedStreamWriter.FieldType.Long:
                case EncryptedStreamWriter.FieldType.Decimal:
                    return (int)this._aliasedNumberValue;
                default:
                    break;
            }
        }
        catch (Exception)
        {
        }
        return 0;
    }
    public void SetInt(int value)
    {
        this._fieldType = EncryptedStreamWriter.FieldType.Integer;
        this._aliasedNumberValue = value;
    }

    /// <summary>
    /// Same rule as GetInt for the long range. Out-of-range decimals return 0L instead of throwing.
    /// </summary>
    public long GetLong()
    {
        try
        {
            switch (this._fieldType)
            {
                case EncryptedStreamWriter.FieldType.Integer:
                case EncryptedStreamWriter.FieldType.Long:
                case EncryptedStreamWriter.FieldType.Decimal:
                    return (long)this._aliasedNumberValue;
                default:
                    break;
            }
        }
        catch (Exception)
        {
        }
        return 0L;
    }
    public void SetLong(long value)
    {
        this._fieldType = EncryptedStreamWriter.FieldType.Long;
        this._aliasedNumberValue = value;
    }

    /// <summary>
    /// Has no try block because all three numeric kinds fit in a decimal without conversion.
    /// </summary>
    public decimal GetDecimal()
    {
        switch (this._fieldType)
        {
            case EncryptedStreamWriter.FieldType.Integer:
            case EncryptedStreamWriter.FieldType.Long:
            case EncryptedStreamWriter.FieldType.Decimal:
                return this._aliasedNumberValue;
            default:
                return 0m;
        }
    }
    public void SetDecimal(decimal value)
    {
        this._fieldType = EncryptedStreamWriter.FieldType.Decimal;
        this._aliasedNumberValue = value;
    }

    public string GetText()
    {
        if (this._fieldType == EncryptedStreamWriter.FieldType.String)
        {
            return this._aliasedStringValue;
        }
        return string.Empty;
    }
    public void SetText(string value)
    {
        this._fieldType = EncryptedStreamWriter.FieldType.String;
        this._aliasedStringValue = value;
    }

    public bool GetBoolean()
    {
        if (this._fieldType == EncryptedStreamWriter.FieldType.Boolean)
        {
            // SetBoolean stores 1 or 0 in the shared decimal. Any nonzero value reads as true.
            return this._aliasedNumberValue != 0;
        }
        return false;
    }
    public void SetBoolean(bool value)
    {
        this._fieldType = EncryptedStreamWriter.FieldType.Boolean;
        if (value)
        {
            this._aliasedNumberValue = 1;
            return;
        }
        this._aliasedNumberValue = 0;
    }

    public DateTime GetDate()
    {
        switch (this._fieldType)
        {
            case EncryptedStreamWriter.FieldType.Date:
            case EncryptedStreamWriter.FieldType.DateTime:
                // Returns the date part for both kinds, so a DateTime value loses its time of day
                // here.
                return this._aliasedDateValue.Date;
            default:
                return default(DateTime);
        }
    }
    public void SetDate(DateTime value)
    {
        this._fieldType = EncryptedStreamWriter.FieldType.Date;
        // The time is removed on store, so reading a Date kind never gives a time of day.
        this._aliasedDateValue = value.Date;
    }

    /// <summary>
    /// A Date kind returns TimeSpan zero here, because only Time and DateTime kinds carry a time.
    /// </summary>
    public TimeSpan GetTime()
    {
        switch (this._fieldType)
        {
            case EncryptedStreamWriter.FieldType.Time:
                return this._aliasedTimeSpanValue;
            case EncryptedStreamWriter.FieldType.DateTime:
                return this._aliasedDateValue.TimeOfDay;
            default:
                break;
        }
        return default(TimeSpan);
    }
    public void SetTime(TimeSpan value)
    {
        this._fieldType = EncryptedStreamWriter.FieldType.Time;
        this._aliasedTimeSpanValue = value;
    }

    public DateTime GetDateTime()
    {
        switch (this._fieldType)
        {
            case EncryptedStreamWriter.FieldType.Date:
                return this._aliasedDateValue.Date;
            case EncryptedStreamWriter.FieldType.DateTime:
                return this._aliasedDateValue;
            default:
                return default(DateTime);
        }
    }
    public void SetDateTime(DateTime value)
    {
        this._fieldType = EncryptedStreamWriter.FieldType.DateTime;
        this._aliasedDateValue = value;
    }

    public byte[] GetBytes()
    {
        if (this._fieldType == EncryptedStreamWriter.FieldType.Image)
        {
            // The stored array itself is returned. For other kinds, a new empty array is returned
            // on each call.
            return this._aliasedImageValue;
        }
        return new byte[0];
    }
    public void SetBytes(byte[] value)
    {
        this._fieldType = EncryptedStreamWriter.FieldType.Image;
        this._aliasedImageValue = value;
    }

    public static VariantValue CreateEmpty() => new VariantValue();

    public static VariantValue FromInt(int value)
    {
        var result = new VariantValue();
        result.SetInt(value);
        return result;
    }
    public static VariantValue FromLong(long value)
    {
        var result = new VariantValue();
        result.SetLong(value);
        return result;
    }
    public static VariantValue FromDecimal(decimal value)
    {
        var result = new VariantValue();
        result.SetDecimal(value);
        return result;
    }
    public static VariantValue FromText(string value)
    {
        var result = new VariantValue();
        result.SetText(value);
        return result;
    }
    public static VariantValue FromBoolean(bool value)
    {
        var result = new VariantValue();
        result.SetBoolean(value);
        return result;
    }
    public static VariantValue FromDate(DateTime value)
    {
        var result = new VariantValue();
        result.SetDate(value);
        return result;
    }
    public static VariantValue FromTime(TimeSpan value)
    {
        var result = new VariantValue();
        result.SetTime(value);
        return result;
    }
    public static VariantValue FromDateTime(DateTime value)
    {
        var result = new VariantValue();
        result.SetDateTime(value);
        return result;
    }
    public static VariantValue FromBytes(byte[] value)
    {
        var result = new VariantValue();
        result.SetBytes(value);
        return result;
    }
    /// <summary>
    /// Int and Long use ToString with the current culture. Null, Image and any unlisted kind fall
    /// through to the final resource.
    /// </summary>
    public string ToSqlLiteral()
    {
        switch (this._fieldType)
        {
            case EncryptedStreamWriter.FieldType.Integer:
                return this.GetInt().ToString();
            case EncryptedStreamWriter.FieldType.Long:
                return this.GetLong().ToString();
            case EncryptedStreamWriter.FieldType.Decimal:
                // A new CultureInfo is created because CultureInfo.InvariantCulture is read-only
                // and would throw on the assignments below. decimal.ToString with only a provider
                // uses the general format, so only the separator settings apply, and 1.50m keeps
                // its scale and prints two fractional digits.
                var culture = new CultureInfo(CultureInfo.InvariantCulture.Name);
                culture.NumberFormat.CurrencyDecimalDigits = 4;
                culture.NumberFormat.CurrencyDecimalSeparator = StringResources.ani(2062125494);
                culture.NumberFormat.CurrencyGroupSeparator = string.Empty;
                culture.NumberFormat.CurrencySymbol = string.Empty;
                culture.NumberFormat.NumberDecimalDigits = 4;
                culture.NumberFormat.NumberDecimalSeparator = StringResources.ani(2062125494);
                culture.NumberFormat.NumberGroupSeparator = string.Empty;
                return this.GetDecimal().ToString(culture);
            case EncryptedStreamWriter.FieldType.String:
                // The text goes between two copies of the same resource, exactly as stored.
                return StringResources.ani(2062125486) + this.GetText() + StringResources.ani(2062125486);
            case EncryptedStreamWriter.FieldType.Boolean:
                if (this.GetBoolean())
                {
                    return StringResources.ani(2062137794);
                }
                return StringResources.ani(2062134563);
            case EncryptedStreamWriter.FieldType.Date:
                // Date, Time and DateTime each use their own prefix and format resource but share
                // the same closing resource.
                return StringResources.ani(2062125478) + this.GetDate().ToString(StringResources.ani(2062125146)) + StringResources.ani(2062125131);
            case EncryptedStreamWriter.FieldType.Time:
                return StringResources.ani(2062125123) + this.GetTime().ToString(StringResources.ani(2062125175)) + StringResources.ani(2062125131);
            case EncryptedStreamWriter.FieldType.DateTime:
                return StringResources.ani(2062125153) + this.GetDateTime().ToString(StringResources.ani(2062125073)) + StringResources.ani(2062125131);
        }
        return StringResources.ani(2062125107);
    }
}

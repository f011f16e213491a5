/*
 * Holds one setting as text and converts it on read via methods or implicit casts; the bool and
 * int setProperty overloads format to text and funnel into the string overload, which alone marks
 * Changed.
 */
using System;
namespace BrewerUI
{
  public class SettingsProperty
  {
    private string value_;
    public bool IsFrozen;
    public bool Changed;

    public SettingsProperty(string value, bool isFrozen)
    {
      this.value_ = value;
      this.IsFrozen = isFrozen;
    }

    public string asString()
    {
      return this.value_;
    }

    public bool asBool()
    {
      // Only exactly "1" is true; "true" or "yes" read as false.
      return this.value_ == "1";
    }

    public int asInt()
    {
      return int.Parse(this.value_);
    }

    public TEnum asEnum<TEnum>() where TEnum : struct
    {
      TEnum result;
      // Matching ignores case, so "high" and "High" both parse.
      if (Enum.TryParse<TEnum>(this.value_, true, out result))
      {
        return result;
      }
      throw new Exception("unexpected value: " + this.value_);
    }

    public static implicit operator string(SettingsProperty Setting)
    {
      return Setting.value_;
    }

    public static implicit operator bool(SettingsProperty Setting)
    {
      return Setting.value_ == "1";
    }

    public static implicit operator int(SettingsProperty Setting)
    {
      return int.Parse(Setting.value_);
    }

    public void setProperty(string value)
    {
      // Rewriting an equal value leaves Changed untouched; nothing here resets it to false.
      if (this.value_ != value)
      {
        this.Changed = true;
        this.value_ = value;
      }
    }

    public void setProperty(bool value)
    {
      if (value)
      {
        this.setProperty("1");
      }
      else
      {
        this.setProperty("0");
      }
    }

    public void setProperty(int value)
    {
      this.setProperty(value.ToString());
    }
  }
}

/*
 * Checks whether a string has the form of an email address. The part after the first @ is
 * converted to ASCII with IdnMapping, then the whole string is matched case-insensitively against
 * one pattern; the invalid field carries a conversion failure back from DomainMapper.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;
class ValidEmail
{
    private bool invalid;

    public ValidEmail()
    {
    }

    public bool IsValidEmail(string strIn)
    {
        invalid = false;
        if (string.IsNullOrEmpty(strIn)) return false;

        strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper);

        if (invalid) return false;
        return Regex.IsMatch(strIn, @"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$", RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Groups 1 and 2 are the @ and the domain. A domain that IdnMapping rejects sets invalid and
    /// is returned unchanged.
    /// </summary>
    private string DomainMapper(Match match)
    {
        IdnMapping idn = new IdnMapping();
        string domainName = match.Groups[2].Value;
        try
        {
            domainName = idn.GetAscii(domainName);
        }
        catch (ArgumentException)
        {
            invalid = true;
        }
        return match.Groups[1].Value + domainName;
    }
}

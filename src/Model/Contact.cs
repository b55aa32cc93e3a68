/*
 * Holds one address-book contact and writes it out as QR code text in two formats. ToVCard and
 * ToMeCard both walk the Fields table, which is rebuilt from the current property values on each
 * read. Both skip entries whose parts are all null or empty, and both escape every part through
 * Escape with their own special characters. Each format writes the name apart from that table, and
 * Parts splits an address into seven parts.
 */
using System;
using System.Device.Location;
using System.Linq;
using System.Windows.Media.Imaging;

namespace ContactQR.Model
{
    /// <summary>A contact as the app lists it and encodes it in a QR code.</summary>
    public class Contact
    {
        public WriteableBitmap Photo { get; set; }
        public string DisplayName { get; set; } = String.Empty;
        public string FullName { get; set; } = String.Empty;
        public string Title { get; set; } = String.Empty;
        public string FirstName { get; set; } = String.Empty;
        public string LastName { get; set; } = String.Empty;
        public string AccountName { get; set; } = String.Empty;
        public string Org { get; set; } = String.Empty;
        /// <summary>
        /// A null address gives no parts, so its ADR field is left out of both formats.
        /// </summary>
        public CivicAddress HomeAddress { get; set; }
        public CivicAddress WorkAddress { get; set; }
        public CivicAddress OtherAddress { get; set; }
        public string EmailPersonal { get; set; } = String.Empty;
        public string EmailWork { get; set; } = String.Empty;
        public string EmailOther { get; set; } = String.Empty;
        public string TelephoneMobile { get; set; } = String.Empty;
        public string TelephoneHome { get; set; } = String.Empty;
        public string TelephoneWork { get; set; } = String.Empty;
        public string TelephoneCompany { get; set; } = String.Empty;
        public string TelephonePager { get; set; } = String.Empty;
        public string TelephoneHomeFax { get; set; } = String.Empty;
        public string TelephoneWorkFax { get; set; } = String.Empty;
        public string Website { get; set; } = String.Empty;

        // Each field but the name: its vCard name, its MeCard name (null where it has none), its parts.
        private (string VCard, string MeCard, string[] Parts)[] Fields => new (string, string, string[])[]
        {
            ("FN", null, new[] { FullName }),
            ("ORG", null, new[] { Org }),
            ("TEL;TYPE=CELL", "TEL", new[] { TelephoneMobile }),
            ("TEL;TYPE=HOME", "TEL", new[] { TelephoneHome }),
            ("TEL;TYPE=WORK", "TEL", new[] { TelephoneWork }),
            ("TEL;TYPE=WORK,X-COMPANY", "TEL", new[] { TelephoneCompany }),
            ("TEL;TYPE=PAGER", "TEL", new[] { TelephonePager }),
            ("TEL;TYPE=HOME,FAX", "TEL", new[] { TelephoneHomeFax }),
            ("TEL;TYPE=WORK,FAX", "TEL", new[] { TelephoneWorkFax }),
            ("EMAIL;TYPE=HOME", "EMAIL", new[] { EmailPersonal }),
            ("EMAIL;TYPE=WORK", "EMAIL", new[] { EmailWork }),
            ("EMAIL;TYPE=INTERNET", "EMAIL", new[] { EmailOther }),
            ("ADR;TYPE=HOME", "ADR", Parts(HomeAddress)),
            ("ADR;TYPE=WORK", "ADR", Parts(WorkAddress)),
            ("ADR;TYPE=POSTAL", "ADR", Parts(OtherAddress)),
            ("URL", "URL", new[] { Website })
        };

        public override string ToString()
        {
            // The grouped list keys and sorts contacts by this text, so a contact with an empty
            // DisplayName is put under "#".
            return DisplayName;
        }

        /// <summary>vCard 3.0, N being last;first;;title; empty fields are left out.</summary>
        public string ToVCard()
        {
            const string special = "\\,;\n";
            // The null slot becomes an empty part, so last "Doe", first "Jane" and title "Dr" give
            // "Doe;Jane;;Dr".
            string name = String.Join(";", new[] { LastName, FirstName, null, Title }.Select(p => Escape(p, special)));
            // Parts of one field are joined with ';' and null parts escape to nothing, so a home
            // address with only street "1 Main St" and city "Springfield" gives "ADR;TYPE=HOME:;;1
            // Main St;Springfield;;;" followed by CRLF.
            string fields = String.Concat(Fields.Where(f => f.Parts.Any(p => !String.IsNullOrEmpty(p))).Select(f => f.VCard + ":" + String.Join(";", f.Parts.Select(p => Escape(p, special))) + "\r\n"));
            // The N line is written even when every name part is empty, as "N:;;;".
            return "BEGIN:VCARD\r\nVERSION:3.0\r\nN:" + name + "\r\n" + fields + "END:VCARD";
        }

        /// <summary>MeCard, N being last,first; empty fields are left out.</summary>
        public string ToMeCard()
        {
            // A newline is not in this set, so it passes into the MeCard unescaped.
            const string special = "\\,;:";
            // Empty name parts are dropped before the join, so a contact with only the last name
            // "Doe" gives "N:Doe;" with no comma.
            string name = String.Join(",", new[] { LastName, FirstName }.Where(p => !String.IsNullOrEmpty(p)).Select(p => Escape(p, special)));
            // FN and ORG have no MeCard name, so they are skipped here; address parts are joined
            // with ',' and each field ends with ';'.
            string fields = String.Concat(Fields.Where(f => f.MeCard != null && f.Parts.Any(p => !String.IsNullOrEmpty(p))).Select(f => f.MeCard + ":" + String.Join(",", f.Parts.Select(p => Escape(p, special))) + ";"));
            // The extra ';' closes the record, so a contact whose only value is mobile "555" gives
            // "MECARD:N:;TEL:555;;".
            return "MECARD:N:" + name + ";" + fields + ";";
        }

        // Post office box and extended address (both empty), street, city, region, postal code, country.
        private static string[] Parts(CivicAddress a)
        {
            // A non-null address always gives seven parts, but the field is still left out when
            // none of them has text.
            return a == null ? new string[0] : new[] { null, null, a.AddressLine1, a.City, a.StateProvince, a.PostalCode, a.CountryRegion };
        }

        // A backslash before each special character; a special newline becomes "\n".
        private static string Escape(string value, string special)
        {
            // With the vCard set, "a,b" plus a newline plus "c" becomes "a\,b\nc", where "\n" is a
            // backslash and the letter n; a null value gives an empty string.
            return String.Concat((value ?? String.Empty).Select(c => special.IndexOf(c) < 0 ? c.ToString() : "\\" + (c == '\n' ? 'n' : c)));
        }
    }
}

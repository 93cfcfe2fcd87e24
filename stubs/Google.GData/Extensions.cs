// Stand-in for the Google Data API client library (Google.GData.Extensions), which no registry serves.
// The fields of a contact entry.
using System;

namespace Google.GData.Extensions
{
    /// <summary>
    /// The library's versions of these classes map to the gd: elements of a contact entry's XML.
    /// These are plain data and take part in no XML reading or writing.
    /// </summary>
    public class Name
    {
        public string FullName { get; set; }
        public string GivenName { get; set; }
        public string FamilyName { get; set; }
        public string AdditionalName { get; set; }
        public string NamePrefix { get; set; }
        public string NameSuffix { get; set; }
    }

    public class EMail
    {
        public EMail()
        {
        }

        public EMail(string address)
        {
            Address = address;
        }

        public string Address { get; set; }
        public string Rel { get; set; }
        public string Label { get; set; }
        public bool Primary { get; set; }
    }

    public class PhoneNumber
    {
        public PhoneNumber()
        {
        }

        public PhoneNumber(string value)
        {
            Value = value;
        }

        public string Value { get; set; }
        public string Rel { get; set; }
        public string Label { get; set; }
        public bool Primary { get; set; }
    }

    public class IMAddress
    {
        public string Address { get; set; }
        public string Protocol { get; set; }
        public string Rel { get; set; }
        public string Label { get; set; }
        public bool Primary { get; set; }
    }

    public class StructuredPostalAddress
    {
        public string Street { get; set; }
        public string Pobox { get; set; }
        public string Neighborhood { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string Postcode { get; set; }
        public string Country { get; set; }
        public string FormattedAddress { get; set; }
        public string Rel { get; set; }
        public string Label { get; set; }
        public bool Primary { get; set; }
    }

    public class Organization
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string Department { get; set; }
        public string Location { get; set; }
        public string Rel { get; set; }
        public string Label { get; set; }
        public bool Primary { get; set; }
    }

    public class Website
    {
        public string Href { get; set; }
        public string Rel { get; set; }
        public string Label { get; set; }
        public bool Primary { get; set; }
    }

    public class Relation
    {
        public string Value { get; set; }
        public string Rel { get; set; }
        public string Label { get; set; }
    }

    public class When
    {
        public When()
        {
        }

        public When(DateTime start, DateTime end, bool allDay)
        {
            StartTime = start;
            EndTime = end;
            AllDay = allDay;
        }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public bool AllDay { get; set; }
    }

    public class Event
    {
        public When When { get; set; }
        public string Relation { get; set; }
        public string Label { get; set; }
    }

    public class UserDefinedField
    {
        public UserDefinedField()
        {
        }

        public UserDefinedField(string value, string key)
        {
            Value = value;
            Key = key;
        }

        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class Hobby
    {
        public Hobby()
        {
        }

        public Hobby(string value)
        {
            Value = value;
        }

        public string Value { get; set; }
    }
}

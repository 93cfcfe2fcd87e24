/*
 * Carries edited profile values and a callback that takes an int and an XDocument. The override
 * passes seven profile fields through EscapeValue, turns them into pairs, and puts a "?" before
 * the incoming text. The news agreement value is sent under the key emailAgreement.
 */
using CalleVex.Widget.AStore.Models;
using System;
using System.Xml.Linq;

namespace CalleVex.Widget.AStore.Controllers
{
    public class MemberProfileModifyArgs : AStoreRequestArgs
    {
        public readonly MemberProfile profileModel;
        public readonly Action<int, XDocument> Callback;

        public MemberProfileModifyArgs(MemberProfile profileModels, Action<int, XDocument> callback)
        {
            this.profileModel = profileModels;
            this.Callback = callback;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // profileModel must not be null when this runs, because every value is read from it at
            // the moment the string is built.
            var postArgs = string.Format("?{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}&{11}={12}&{13}={14}",
                                         args, "firstName", EscapeValue(profileModel.FirstName), "lastName", EscapeValue(profileModel.LastName), "genderCode", EscapeValue(profileModel.GenderCode),
                                         "birthYear", EscapeValue(profileModel.BirthYear), "birthMonth", EscapeValue(profileModel.BirthMonth), "birthDate", EscapeValue(profileModel.BirthDate),
                                         "emailAgreement", EscapeValue(profileModel.NewsAgreementYN));
            return base.GenerateArgumentStrings(postArgs);
        }
    }
}

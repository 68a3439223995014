/*
 * Personal data fields; BirthDate is an alias of DOB, so the two compare equal.
 */
namespace Meldabex.Core.ViewModels.Cabinet.Settings
{
    public enum PersonalDataTypes
    {
        FirstName,
        MiddleName,
        Surname,
        Nickname,
        Email,
        Phone,
        DOB,
        Address,
        FamilyMember,
        Passport,
        Height,
        BirthDate = DOB
    }
}

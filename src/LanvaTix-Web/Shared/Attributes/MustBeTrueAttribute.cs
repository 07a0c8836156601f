using System.ComponentModel.DataAnnotations;

namespace LanvaTix.Customer.Web.Shared.Attributes
{
    /// <summary>
    /// Valid only when the value is the bool true (null and false fail).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MustBeTrueAttribute : ValidationAttribute
    {
        public override bool IsValid(object? value)
        {
            return value is bool b && b;
        }
    }
}

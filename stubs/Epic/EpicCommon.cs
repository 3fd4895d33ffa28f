// Stand-in for Epic Online Services' common types: Result, Utf8String and the user ids (see README).
namespace Epic.OnlineServices
{
    public enum Result
    {
        Success = 0,
        NoConnection = 1,
        InvalidCredentials = 2,
        InvalidUser = 3,
        InvalidAuth = 4,
        AccessDenied = 5,
        NotConfigured = 14,
        NotFound = 13,
        InvalidParameters = 10,
        UnexpectedError = 0x7FFFFFFF
    }

    public partial class Utf8String
    {
        readonly string value;

        public Utf8String(string value)
        {
            this.value = value;
        }

        public int Length
        {
            get { return value == null ? 0 : value.Length; }
        }

        public static implicit operator Utf8String(string value)
        {
            return value == null ? null : new Utf8String(value);
        }

        public static implicit operator string(Utf8String value)
        {
            return value == null ? null : value.value;
        }

        public static bool operator ==(Utf8String left, Utf8String right)
        {
            return (string)left == (string)right;
        }

        public static bool operator !=(Utf8String left, Utf8String right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is Utf8String other && this == other;
        }

        public override int GetHashCode()
        {
            return value == null ? 0 : value.GetHashCode();
        }

        public override string ToString()
        {
            return value;
        }
    }

    public partial class EpicAccountId
    {
        public bool IsValid()
        {
            // Always false in this stub; in the SDK, an account id returned by a successful login
            // is valid.
            return false;
        }
    }

    public partial class ProductUserId
    {
        public bool IsValid()
        {
            // Always false in this stub, unlike a signed-in product user's id in the SDK.
            return false;
        }
    }

    public partial class ContinuanceToken
    {
    }
}

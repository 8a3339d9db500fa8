/*
 * BadRequest and Forbidden match HTTP status codes; larger values are app-specific.
 */
namespace MelriLor.Social
{
    public enum FacebookRequestError
    {
        BadRequest      = 400,
        Forbidden       = 403,
        Unknown         = 1000,

        //Custom Defined
        LoginInvalidated = 1001,
    }
}

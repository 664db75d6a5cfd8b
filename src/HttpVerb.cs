/*
 * Names four HTTP methods as enum values.
 */
using System.Web;

public enum HttpVerb
{
    GET,
    POST,
    PUT,
    DELETE
}

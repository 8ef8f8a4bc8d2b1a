/*
 * Lists six HTTP request methods: GET, HEAD, OPTIONS, PUT, POST and DELETE.
 */
namespace System.Net
{
    public enum HttpMethodType
    {
        Get,
        Head,
        Options,
        Put,
        Post,
        Delete
    }
}

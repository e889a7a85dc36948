/*
 * Holds an HTTP result's payload, status and message. IsSuccess is true only for 200 OK, not for
 * other 2xx codes.
 */
using System.Net;

namespace MarketDataService.Models
{
    public class WebResult<T>
    {
       
        public bool IsSuccess => StatusCode == HttpStatusCode.OK;

      
        public T Data { get; set; }

    
        public HttpStatusCode StatusCode { get; set; }

       
        public string Message { get; set; }
    }
}

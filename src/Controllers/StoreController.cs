/*
 * Answers the conventional Web API routes for stores. Both GET actions return fixed strings and
 * read no store data.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using OKPlatform.Domain.Entity;

namespace OKPlatform.Controllers
{
    public class StoreController : ApiController
    {
        
        // GET: api/Store
        public IEnumerable<string> Get()
        {
            return new string[] { "value1", "value2" };
        }

        // GET: api/Store/5
        public string Get(int id)
        {
            // The id is not used, so every id returns the same string.
            return "value";
        }

        // POST: api/Store
        public void Post([FromBody]string value)
        {
        }

        // PUT: api/Store/5
        public void Put(int id, [FromBody]string value)
        {
        }

        // DELETE: api/Store/5
        public void Delete(int id)
        {
        }
    }

}

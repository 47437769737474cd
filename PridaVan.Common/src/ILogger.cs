/*
 * Logging contract with error, info and warning levels. Each level accepts either a message alone
 * or a message together with an exception.
 */
using System;

namespace PridaVan.Common
{
    public interface ILogger
    {
        void Error(string msg);
        
        void Error(string msg, Exception ex);
        
        void Info(string msg);
        
        void Info(string msg, Exception ex);
        
        void Warning(string msg);
        
        void Warning(string msg, Exception ex);
    }
}

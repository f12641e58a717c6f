/*
 * An exception type whose constructors each log the new exception through NLog as soon as they
 * run, including when it is rebuilt from serialized data.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using NLog;


namespace GarreBex.Main 
{

	[Serializable()]
    public class PatLinkException : Exception
	{
        /// <summary>
        /// Instance field initializers run before the base constructor, so the logger is ready when
        /// a constructor calls LogException.
        /// </summary>
        Logger logger = LogManager.GetCurrentClassLogger();

        public PatLinkException()
            : base()
        {
            LogException();
        }

        public PatLinkException(string message)
            : base(message)
        {
            LogException();
        }

        public PatLinkException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            LogException();
        }

        public PatLinkException(string message, Exception innerException)
            : base(message, innerException)
        {
            LogException();
        }
        
                
		private void LogException()
		{
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(this.Message);
            // A freshly constructed exception has not been thrown yet, so StackTrace is usually
            // null here and Append adds nothing.
            sb.Append(this.StackTrace);
            if (this.InnerException != null)
            {
                sb.Append(this.InnerException.Message);
                sb.Append(this.InnerException.StackTrace);
            }
            
            // The inner exception is also passed to the logger, and it is null when there is none.
            logger.ErrorException(sb.ToString(), this.InnerException);
        }

    }

}

/*
 * Carries the outcome of an operation as a success flag, a numeric code, a message and an
 * exception, and the generic form adds a typed Data payload. Each constructor sets every property
 * at once: a bool sets only the flag, an exception marks failure and keeps the error, and a data
 * value marks success. The generic form can also copy status from a non-generic result, or convert
 * a ResultModel<object> by casting its Data.
 */
using System;

namespace CommonHelpers
{
    /// <summary>
    /// 処理結果をハンドリングするためのクラス
    /// </summary>
    /// 
    public class ResultModel : IResult
    {
        public bool Result
        {
            get;
            set;
        }

        public int ResultCode
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        public Exception Error
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves every property at its default, so Result is false and ResultCode is 0.
        /// </summary>
        public ResultModel()
        {
        }

        public ResultModel(bool result)
        {
            Result = result;
            ResultCode = 0;
            Message = null;
            Error = null;
        }

        public ResultModel(Exception ex)
        {
            Result = false;
            ResultCode = 0;
            Message = null;
            Error = ex;
        }

    }

    public class ResultModel<T> : ResultModel, IResult<T>
    {
        public T Data 
        { 
            get; 
            set; 
        }

        public ResultModel()
            : base()
        {
        }

        /// <summary>
        /// Copies status but not payload, so Data stays default. A null src gives a failed result
        /// with no error attached.
        /// </summary>
        public ResultModel(ResultModel src)
        {
            if (src == null)
            {
                Result = false;
                ResultCode = 0;
                Message = null;
                Error = null;
                Data = default(T);
                return;
            }

            Result = src.Result;
            ResultCode = src.ResultCode;
            Message = src.Message;
            Error = src.Error;
            Data = default(T);
        }

        /// <summary>
        /// For ResultModel&lt;bool&gt;, new ResultModel&lt;bool&gt;(true) binds here rather than to
        /// the T constructor, because C# prefers the non-generic parameter type, so Data stays
        /// false.
        /// </summary>
        public ResultModel(bool result)
        {
            Result = result;
            ResultCode = 0;
            Message = null;
            Error = null;
            Data = default(T);
        }

        /// <summary>
        /// The cast of Data to T throws InvalidCastException when the stored object is not of type
        /// T.
        /// </summary>
        public ResultModel(ResultModel<object> src)
        {
            if (src == null)
            {
                Result = false;
                ResultCode = 0;
                Message = null;
                Error = null;
                Data = default(T);
                return;
            }

            Result = src.Result;
            ResultCode = src.ResultCode;
            Message = src.Message;
            Error = src.Error;
            Data = (T)src.Data;
        }

        /// <summary>
        /// Any data value, including null, marks the result as a success.
        /// </summary>
        public ResultModel(T data)
        {
            Result = true;
            ResultCode = 0;
            Message = null;
            Error = null;
            Data = data;
        }

        public ResultModel(Exception ex)
        {
            Result = false;
            ResultCode = 0;
            Message = null;
            Error = ex;
            Data = default(T);
        }

    }

}

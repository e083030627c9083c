/*
 * These tests check ResultModel and ResultModel<T> through the IResult interfaces. A constructor
 * taking a value marks success, and one taking an exception marks failure. Copying from a
 * non-generic model, or from one holding object data, carries Result, ResultCode, Message and
 * Error across and casts Data. A null source gives a failed result.
 */
using System;
using Xunit;

namespace CommonHelpers.Tests
{
    public class ResultModelTests
    {
        [Fact]
        public void SuccessCarriesDataAndFailureCarriesException()
        {
            // Passing a value marks success and stores it as Data.
            IResult<int> success = new ResultModel<int>(42);
            Assert.True(success.Result);
            Assert.Equal(42, success.Data);

            var ex = new InvalidOperationException("失敗");
            // Passing an exception marks failure and keeps that same instance; Data stays
            // default(int), which is 0.
            IResult<int> failure = new ResultModel<int>(ex);
            Assert.False(failure.Result);
            Assert.Same(ex, failure.Error);
            Assert.Equal(0, failure.Data);

            // The non-generic model follows the same failure rule.
            IResult plain = new ResultModel(ex);
            Assert.False(plain.Result);
            Assert.Same(ex, plain.Error);
        }

        [Fact]
        public void CopiesFromResultModelAndFromObjectResultWithDataCast()
        {
            var ex = new Exception("e");
            // Copying from a non-generic model copies its four common fields. Data stays null
            // because the source has none.
            var src = new ResultModel(true) { ResultCode = 3, Message = "m", Error = ex };
            var copy = new ResultModel<string>(src);
            Assert.Equal(new object[] { true, 3, "m", ex, null }, new object[] { copy.Result, copy.ResultCode, copy.Message, copy.Error, copy.Data });

            // Data held as object is cast to string when copying.
            var fromObject = new ResultModel<string>(new ResultModel<object>("データ") { ResultCode = 7 });
            Assert.True(fromObject.Result);
            Assert.Equal(7, fromObject.ResultCode);
            Assert.Equal("データ", fromObject.Data);

            // An int cannot be cast to string, so the constructor lets InvalidCastException
            // escape.
            Assert.Throws<InvalidCastException>(() => new ResultModel<string>(new ResultModel<object>(5)));
        }

        [Fact]
        public void NullSourceGivesFailureWithoutData()
        {
            // The casts choose between the two copy constructors, and both treat null as a failed
            // result with no data.
            var fromPlain = new ResultModel<string>((ResultModel)null);
            var fromObject = new ResultModel<string>((ResultModel<object>)null);

            Assert.False(fromPlain.Result);
            Assert.Null(fromPlain.Data);
            Assert.False(fromObject.Result);
            Assert.Null(fromObject.Data);
        }
    }
}

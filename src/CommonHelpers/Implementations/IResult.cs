using System;

namespace CommonHelpers
{
   /// <summary>
   /// Результат 
   /// </summary>
   public interface IResult
   {
      /// <summary>
      /// Результат 
      /// </summary>
      bool Result { get; }

	  /// <summary>
	  /// Numeric code that comes with Result. This interface gives its values no meaning, so each
	  /// implementation decides what they are.
	  /// </summary>
	  int ResultCode { get; }

      /// <summary>
      /// Получить сообщение о результате
      /// </summary>      
      string Message { get; }

      /// <summary>
      /// Получить ошибку
      /// </summary>
      Exception Error { get; }
   }
   /// <summary>
   /// Результат
   /// </summary>
   public interface IResult<T> : IResult
   {
      /// <summary>
      /// Данные
      /// </summary>
      T Data { get;}
   }
}

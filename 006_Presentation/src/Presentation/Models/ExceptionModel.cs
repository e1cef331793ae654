/*
 * Loads recently logged exceptions, at most 50, for display, through the same ExceptionService and
 * ExceptionRepository types that BaseModel's handlers log to.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using MelriVik.Mobile.POS.Core.Domain.Exceptions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Exceptions;
using Presentation.Utils;

namespace Presentation.Models
{
    public class ExceptionModel : BaseModel
    {
        IExceptionService exceptionService;
        public ExceptionModel(Context context) : base(context)
        {
            exceptionService = new ExceptionService(new ExceptionRepository());
        }
        /// <summary>
        /// onError runs only as the OK action of the error dialog, so it never runs if no dialog
        /// appears, for instance when the context is not a PosActivity. No progress dialog is
        /// shown.
        /// </summary>
        public void GetExcetions(Action<List<ExceptionForDisplay>> onSuccess, Action onError)
        {
            exceptionService.GetNLatestExceptionsAsync(50, AppData.TaskPool,
                list =>
                {
                    onSuccess(list);
                },
                exception =>
                {
                    HandleUIException(exception, onPositiveClicked: onError);
                });
        }
    }
}

/*
 * Maps custom field definitions and their per-object results between the data-layer models and the
 * view models. Definitions are saved by matching on zOrder: an item is inserted when no stored
 * field has that position and updated otherwise. Results for one object are saved by deleting all
 * of them and inserting the submitted list.
 */
using DAL.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL.Service
{
    public class CustomFieldViewService
    {
        private DAL.Services.CustomFieldService _CustomFieldService = new DAL.Services.CustomFieldService();
        private DAL.Services.CustomFieldResultService _CustomFieldResultService = new DAL.Services.CustomFieldResultService();

        public List<BLL.ViewModel.CustomFieldViewModel> GetCustomFields()
        {
            List<BLL.ViewModel.CustomFieldViewModel> list = new List<BLL.ViewModel.CustomFieldViewModel>();
            foreach (CustomFieldModel item in _CustomFieldService.GetAllCustomField())
            {
                BLL.ViewModel.CustomFieldViewModel model = new BLL.ViewModel.CustomFieldViewModel();
                model.CustomField = item.CustomField;
                model.CustomFieldID = item.CustomFieldID;
                model.IsDefault = item.IsDefault;
                model.isUnique = item.isUnique;
                model.DateOfLastMod = item.DateOfLastMod;
                model.zOrder = item.zOrder;
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// Stored fields are matched by zOrder, not by ID, so an item whose position changed
        /// updates whichever field holds its new position. Only the name, zOrder and modification
        /// time are written; IsDefault and isUnique keep their stored values, and stored fields
        /// missing from the list are left as they are.
        /// </summary>
        public void SaveCustomFields(List<BLL.ViewModel.CustomFieldViewModel> customFields)
        {
            IEnumerable<CustomFieldModel> existingCustomFields = _CustomFieldService.GetAllCustomField();
            foreach (BLL.ViewModel.CustomFieldViewModel item in customFields)
            {
                CustomFieldModel model = existingCustomFields.Where(x => x.zOrder == item.zOrder).FirstOrDefault() ?? new CustomFieldModel();
                model.DateOfLastMod = DateTime.Now;
                model.CustomField = item.CustomField;
                model.zOrder = item.zOrder;
                // An unmatched item gets a fresh model, which is inserted while its ID is still
                // Guid.Empty; a matched model carries its stored ID and is updated.
                if (model.CustomFieldID == Guid.Empty)
                {
                    _CustomFieldService.InsertCustomField(model);
                }
                else
                {
                    _CustomFieldService.UpdateCustomField(model, model.CustomFieldID.ToString());
                }
            }
        }

        public List<BLL.ViewModel.CustomFieldResultsViewModel> GetCustomFieldResults(string ObjectIdentifier)
        {
            List<BLL.ViewModel.CustomFieldResultsViewModel> list = new List<BLL.ViewModel.CustomFieldResultsViewModel>();
            foreach (CustomFieldResultModel item in _CustomFieldResultService.GetCustomFieldResultsByObjectIdentifier(ObjectIdentifier).ToList())
            {
                BLL.ViewModel.CustomFieldResultsViewModel model = new BLL.ViewModel.CustomFieldResultsViewModel();
                model.ObjectIdentifier = item.ObjectIdentifier;
                model.CustomFieldID = item.CustomFieldID;
                model.Result = item.Result;
                model.ResultType = item.ResultType;
                model.zOrder = item.zOrder;
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// This replaces the results rather than merging them: all results for objectIdentifier are
        /// deleted first, so an empty list clears them. Each inserted row takes its
        /// ObjectIdentifier from the result itself, so callers must set it to the same object for
        /// GetCustomFieldResults to find the rows again.
        /// </summary>
        public void SaveCustomFieldResult(List<BLL.ViewModel.CustomFieldResultsViewModel> results, Guid objectIdentifier)
        {
            // delete existing
            _CustomFieldResultService.DeleteCustomFieldResultByObjectIdentifier(objectIdentifier.ToString());

            foreach (BLL.ViewModel.CustomFieldResultsViewModel result in results)
            {
                CustomFieldResultModel model = new CustomFieldResultModel();
                model.CustomFieldID = result.CustomFieldID;
                model.ObjectIdentifier = result.ObjectIdentifier;
                model.Result = result.Result;
                model.ResultType = result.ResultType;
                model.zOrder = result.zOrder;
                _CustomFieldResultService.InsertCustomFieldResults(model);
            }
        }
    }
}

/*
 * Reads the recent-assessment entries and records new ones through the data-layer
 * LastFiveAssesmentsService. GetTopFive copies only the id, last update and street address into
 * view models. UpdateTopFive builds a new entry stamped with the current local time and always
 * inserts it; it never updates an existing row.
 */
using BLL.ViewModel;
using DAL.Services;
using System;
using System.Collections.Generic;

namespace BLL.Service
{
    public class LastFiveAssessmentsService
    {
        private InspectionService _inspectionService;
        private LastFiveAssesmentsService _LastFiveService;

        public LastFiveAssessmentsService()
        {
            _inspectionService = new InspectionService();
            _LastFiveService = new LastFiveAssesmentsService();
        }

        public List<LastFiveAssessmentsViewModel> GetTopFive()
        {
            List<LastFiveAssessmentsViewModel> List = new List<LastFiveAssessmentsViewModel>();

            foreach (var item in _LastFiveService.GetAllLastFiveAssesmentss())
            {
                var lastFiveAssessmentsViewModel = new LastFiveAssessmentsViewModel();
                lastFiveAssessmentsViewModel.AssessmentID = item.AssessmentID;
                lastFiveAssessmentsViewModel.LastUpdate = item.LastUpdate;
                lastFiveAssessmentsViewModel.StreetAddress = item.StreetAddress;
                List.Add(lastFiveAssessmentsViewModel);
            }

            return List;
        }

        public void UpdateTopFive(LastFiveAssessmentsViewModel item)
        {
            var model = new DAL.Models.LastFiveAssesmentsModel();
            model.AssessmentID = item.AssessmentID;
            // The caller's LastUpdate is ignored; the entry is stamped with local time at the
            // moment of the call.
            model.LastUpdate = DateTime.Now;
            model.StreetAddress = item.StreetAddress;
            model.StructureType = item.StructureType;
            model.PropertyID = item.PropertyID;
            _LastFiveService.InsertLastFiveAssesments(model);
        }
    }
}

/*
 * Rebuilds the training-selection page with one button per challenge that shares a training
 * variant with the current user. Each button shows the challenge name and a preview sprite chosen
 * by challenge type. Clicking a button stores the name and the user's block progress for that
 * type, then opens the difficulty page.
 */
using System;
using Common.UI;
using UnityEngine;

public partial class AppUI : MonoBehaviour {

    void showTrainingSelection() {
        ui["TrainingSelect"].show(true);

        var trainingButtons = ui["TrainingSelect/TrainingButtons"];
        // Clearing first keeps buttons from an earlier visit from piling up.
        trainingButtons.clear();

        // only the challenges of the participant's training variants
        foreach (var challenge in App.model.content.challenges) {
            if (!Array.Exists(challenge.trainingVariants, variant => Array.IndexOf(App.model.currentUser.trainingVariants, variant) >= 0)) {
                continue;
            }

            var button = trainingButtons.instantiate(TrainingButton_prefab);
            button.text.text = challenge.name;
            button.image.sprite = previewImage(challenge.type);
            button.onClick(() => {
                parseCurrentChallenge = challenge.name;
                // The challenge type's integer value indexes blockProgress, so the array must be
                // longer than the largest type value.
                parseProgressblock = App.model.currentUser.blockProgress[(int)challenge.type];
                Show(UIPage.Training_Difficulty);
            });
        }
    }

    Sprite previewImage(ChallengeType type) {
        switch (type) {
            case ChallengeType.EgoOrientation: return egoori;
            case ChallengeType.EgoNavigation: return egonav;
            case ChallengeType.EgoNavigationLandmarks: return egoldm;
            case ChallengeType.AlloMap: return allomap;
            case ChallengeType.AlloOrientationConfiguration: return allocfg;
            default: return allodst;
        }
    }
}

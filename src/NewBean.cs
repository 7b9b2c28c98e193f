/*
 * Three rewards that act on the desktop slots through the DesktopManager singleton. One adds
 * shield to occupied slots, one adds ram but zeroes the energy of up to four non-clock apps, and
 * one converts all current ram into energy.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "AppData", menuName = "NewBean/NewBeanData")]
public class NewBean : AppBase
{
    public void ShieldGain(){
            foreach(PositionBase p in Singleton<DesktopManager>.Instance.apps){
                 if(!p.empty){
                        // Energy at or above zero gains a quarter of maxenergy as shield, so
                        // maxenergy 100 adds 25. Negative energy is multiplied by 1.75 instead,
                        // turning -40 into -70.
                        if(p.currentapp.Energy>=0){
                                p.currentapp.shielding += p.currentapp.maxenergy * 0.25f;
                            }
                            else{
                                p.currentapp.Energy *= 1.75f;
                            }
                 }
            }
    }

    public void RamGain(){
        // The Ram setter caps the result at 100, so adding 60 to 70 gives 100.
        Singleton<DesktopManager>.Instance.Ram+=60;
        List<int> indexesList=new List<int>();
         for(int i=0;i<Singleton<DesktopManager>.Instance.apps.Length;i++){
                     if(!Singleton<DesktopManager>.Instance.apps[i].empty&&!Singleton<DesktopManager>.Instance.apps[i].isClock){
                         indexesList.Add(i);
                     }
                 } 
        // With four or fewer candidates, all of them are zeroed. Otherwise four distinct ones are
        // drawn, and each is removed from the list so it cannot be picked twice.
        if(indexesList.Count<=4){
                     for(int i=0;i<indexesList.Count;i++){
                         Singleton<DesktopManager>.Instance.apps[indexesList[i]].currentapp.Energy=0;
                     } 
                 }
        else{
                     int[] selectedIndexes=new int[4];
                 for(int i=0;i<4;i++){
                     int selectedIndex=Random.Range(0,indexesList.Count);
                     selectedIndexes[i]=indexesList[selectedIndex];
                     indexesList.RemoveAt(selectedIndex);
                 }
                 for(int i=0;i<4;i++){
                     Singleton<DesktopManager>.Instance.apps[selectedIndexes[i]].currentapp.Energy=0;
                 }
            }


    }

    public void EnergyGain(){

        // Ram is treated as a percent and then emptied. With ram 40, each occupied non-clock app
        // gains 40% of its maxenergy, and apps whose energy is already negative are skipped.
        float ramPercent = Singleton<DesktopManager>.Instance.Ram;
        Singleton<DesktopManager>.Instance.Ram= 0;
        ramPercent *= 0.01f;
        foreach(PositionBase pb in Singleton<DesktopManager>.Instance.apps){
            if(pb.empty|| pb.isClock){
                continue; 
            }
            else{
                if(pb.currentapp.Energy>=0){
                    pb.currentapp.Energy += pb.currentapp.maxenergy * ramPercent;
                }
            }
            
        }
    }
}

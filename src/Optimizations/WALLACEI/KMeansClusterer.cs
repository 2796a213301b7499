using System;
using System.Collections.Generic;
using System.Linq;

public class KMeansClusterer
{
    DataPoint temporaryDesignVector; 
    DataPointCollection normalizedDesignVectors; // Set of design vectors
    int c;

    public KMeansClusterer(List<double[]> features)
    {
        normalizedDesignVectors = new DataPointCollection();
        foreach (double[] item in features)
        {
            temporaryDesignVector = new DataPoint();
            temporaryDesignVector.Index = c;
            temporaryDesignVector.AddValues(item);
            normalizedDesignVectors.AddPoint(temporaryDesignVector);
            c++;
        }
    }

    public KMeansClusterer(List<double[]> features, bool recast)
    {
        normalizedDesignVectors = new DataPointCollection();
        if (!recast)
        { 
            foreach (double[] item in features)
            {
            temporaryDesignVector = new DataPoint();
            temporaryDesignVector.Index = c;
            temporaryDesignVector.AddValues(item);
            normalizedDesignVectors.AddPoint(temporaryDesignVector);
            c++;
            }
        }
        else
        {
            double[] tempDesignLB;
            foreach (double[] item in features)
            {
            tempDesignLB = item;
            temporaryDesignVector = new DataPoint();
            temporaryDesignVector.Index = c;
            temporaryDesignVector.AddValues(tempDesignLB);
            temporaryDesignVector.RemoveValueAt(temporaryDesignVector.ValueCount() - 1);
            temporaryDesignVector.Label = Convert.ToInt32(tempDesignLB[temporaryDesignVector.ValueCount()]); 
            normalizedDesignVectors.AddPoint(temporaryDesignVector);
            c++;
            }
        }
    }

    // Groups the design vectors into the given number of clusters
    public Cluster[] ClusterPoints(int populationSize)
    {
        Cluster[] multiObjectiveGroup = new Cluster[populationSize];
        SolutionApproachSelectionOptimization(populationSize, multiObjectiveGroup);
        DataPoint[] solutions = normalizedDesignVectors.ToArray();
        ClassifyByFittest(multiObjectiveGroup, solutions);
        bool update;
        DesignNormalize(multiObjectiveGroup, out update);   
        while (update)
        {
            ClassifyByFittest(multiObjectiveGroup, solutions);
            DesignNormalize(multiObjectiveGroup, out update);
        }

        return multiObjectiveGroup;
    }

    // Empties every cluster before the points are assigned again
    private void WIGShuffle(Cluster[] mogroup)
    {
        foreach(Cluster WIG in mogroup)
        {
            WIG.ClearPoints();

        }
    }

    // Moves each cluster centre to the average of its points
    void DesignNormalize(Cluster[] multiObjectiveGroup, out bool update)
    {
        double simtotal = 0.0;
        double average = 0.0;
        double[] averages = new double[multiObjectiveGroup[0].Centre.ValueCount()];
        update = false;

        for (int g = 0; g < multiObjectiveGroup.Count(); g++)
        {
            Cluster objDim = multiObjectiveGroup[g];
            if (objDim.GetPointCount() == 0)
            {
                continue;
            }
            for (int i = 0; i < objDim.GetPoint(0).ValueCount(); i++)
            {
                foreach (DataPoint design in objDim.GetPoints())
                    simtotal += design.GetValue(i);

                average = simtotal / objDim.GetPointCount();
                averages[i] = average;
                simtotal = 0.0;
            }
            DataPoint averagedDesignVector = new DataPoint();
            averagedDesignVector.AddValues(averages);
            averagedDesignVector.Index = g;
            if (!(objDim.Centre.ToArray().SequenceEqual(averagedDesignVector.ToArray())))
            {
                update = true; 
                objDim.Centre = averagedDesignVector;
            }
            
        }
    }

    // Picks random design vectors as the first cluster centres
    void SolutionApproachSelectionOptimization(int wigPopulation, Cluster[] multiObjectiveGroup)
    {
        Dictionary<int, int> solutionAssignment = new Dictionary<int, int>();
        int onetime = -1; 
        int attempts = 0;
        
        System.Random rnd = new System.Random();

        while (solutionAssignment.Count < wigPopulation)
        {
            onetime = rnd.Next(0, normalizedDesignVectors.Count());
            if (!solutionAssignment.ContainsKey(onetime))
                solutionAssignment.Add(onetime, onetime);
            attempts++;
            if (attempts > 200 * wigPopulation)
                break;
        }
    
        for (int i = 0; i < wigPopulation; i++)
        {
            multiObjectiveGroup[i] = new Cluster();
            multiObjectiveGroup[i].Id = i; 
            multiObjectiveGroup[i].Centre = normalizedDesignVectors.GetPoint(solutionAssignment.ElementAt(i).Value);
        }

    }

    // Assigns every design vector to the cluster with the nearest centre
    void ClassifyByFittest(Cluster[] multiObjectiveGroup, DataPoint[] solutions)
    {
        var maxDesign = 0.0;
        Dictionary<DataPoint, double> abc = new Dictionary<DataPoint, double>();
        WIGShuffle(multiObjectiveGroup);
        foreach (var individual in solutions)
        {
            foreach (var currObjMulti in multiObjectiveGroup)
            {          
                double wineg = Distances.Distance(individual, currObjMulti.Centre);
                abc.Add(currObjMulti.Centre, wineg);
            }
            maxDesign = abc.Min(x => x.Value);
            var select = abc.FirstOrDefault(x => x.Value == maxDesign).Key;
            abc.Clear();
            // add the design vector to the cluster whose centre is nearest
            for (int i = 0; i < multiObjectiveGroup.Count(); i++)
            {
                if(multiObjectiveGroup[i].Centre == select)
                {
                    multiObjectiveGroup[i].AddPoint(individual);
                }
            }
        }
    }
}
